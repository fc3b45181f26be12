/*
 * Builds the row template for a category list, where each row is a dark grid showing a bound image
 * with a translucent caption bar holding the category name. The grid's ClassId is bound to
 * Category, and a single-tap recognizer sends taps to Category_Clicked.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using PriteVel.Interfaces;
using SQLite;
using System.Net.Http;
using Xamarin.Essentials;
using PriteVel.Classes;
using System.Timers;

namespace PriteVel.UI.Views
{
    public partial class Home : ContentPage
    {
        /// <summary>
        /// The expression-bodied getter creates a new DataTemplate on every access, and the lambda
        /// runs once for each cell that is created.
        /// </summary>
        private DataTemplate CategoryItemTemplate => new DataTemplate(() =>
        {
            var categoryGrid = new Grid
            {
                Margin = new Thickness(5),
                BackgroundColor = Color.FromHex("#2F1A0B")
            };
            // This stores the row's Category value on the grid, so a tap handler receiving the
            // grid as sender can read it.
            categoryGrid.SetBinding(Element.ClassIdProperty, new Binding("Category"));

            var categoryTap = new TapGestureRecognizer
            {
                NumberOfTapsRequired = 1
            };
            categoryTap.Tapped += Category_Clicked;
            categoryGrid.GestureRecognizers.Add(categoryTap);

            var categoryImage = new Image
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                MinimumWidthRequest = 170
            };
            categoryImage.SetBinding(Image.SourceProperty, new Binding("CategoryImage"));
            categoryGrid.Children.Add(categoryImage);

            // The caption is added after the image, so it draws on top of it in the same grid
            // cell. End keeps the 50-high bar at the bottom.
            var captionStack = new StackLayout
            {
                BackgroundColor = Color.FromHex("#80000000"),
                HorizontalOptions = LayoutOptions.Fill,
                Opacity = 1,
                HeightRequest = 50,
                VerticalOptions = LayoutOptions.End
            };

            var categoryLabel = new Label
            {
                TextColor = Color.White,
                FontSize = 20,
                HorizontalTextAlignment = TextAlignment.Center
            };
            categoryLabel.SetBinding(Label.TextProperty, new Binding("Category"));
            captionStack.Children.Add(categoryLabel);

            categoryGrid.Children.Add(captionStack);

            return new ViewCell
            {
                View = categoryGrid
            };
        });
    }
}
