/*
 * A plain Editor subclass; its distinct type is all it adds.
 */
using Xamarin.Forms;

namespace PriteVel.Classes
{
    public class ExtendedEditorControl : Editor
    {
        public ExtendedEditorControl()
        {
        }
    }
}
