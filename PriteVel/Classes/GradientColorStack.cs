/*
 * A Frame subtype that carries a start and an end color as plain settable properties.
 */
using Xamarin.Forms;

namespace PriteVel.Classes
{
    public class GradientColorStack : Frame
    {
        public Color StartColor { get; set; }
        public Color EndColor { get; set; }
        public GradientColorStack()
        {

        }
    }
}
