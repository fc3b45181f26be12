/*
 * Platform contract returning a music stream and an integer result for a named image.
 */
using System.IO;

namespace PriteVel.Interfaces
{
    public interface ReadFile
    {
        Stream ReadMusic();
        int ReadImage(string images);
    }
}
