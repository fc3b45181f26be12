/*
 * A list cell that adds one bindable property, SelectedItemBackgroundColor. The value lives in the
 * bindable property system, so styles and bindings can set it. Nothing in this class applies the
 * color.
 */
using Xamarin.Forms;

namespace PriteVel.Classes
{
    public class CustomViewCell : ViewCell
    {
        /// <summary>
        /// Registered as OneWay, so a binding carries values from the source to the cell and never
        /// back.
        /// </summary>
        public static readonly BindableProperty SelectedItemBackgroundColorProperty =
            BindableProperty.Create(
                "SelectedItemBackgroundColor",
                typeof(Color),
                typeof(CustomViewCell),
                null,
                BindingMode.OneWay);

        public Color SelectedItemBackgroundColor
        {
            get
            {
                return (Color)GetValue(SelectedItemBackgroundColorProperty);
            }
            set
            {
                SetValue(SelectedItemBackgroundColorProperty, value);
            }
        }
    }
}
