/*
 * Builds the row template for the audio track lists. Each row is a tappable frame: its header
 * shows Dosh and Count, and its body shows the thumbnail, remark and favourite star, all bound by
 * property name to the row's item. A tap on the frame goes to SelectAudio_Tapped and a tap on the
 * star goes to favImage_Tapped, both on this page. favImage_Tapped finds the track from the star's
 * ClassId, so the Id bindings are how a tapped row identifies its item.
 */
using System;
using FFImageLoading.Forms;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PriteVel.UI.Views
{
    public partial class Home : ContentPage
    {
        #region AudioItemTemplate
        /// <summary>
        /// Each call returns a fresh template that keeps no state of its own, so a caller may build
        /// one per list.
        /// </summary>
        private DataTemplate CreateAudioItemTemplate()
        {
            // The factory runs once per realised cell, so each cell gets its own tap recognizers.
            // Each recognizer subscribes to this page's handlers.
            return new DataTemplate(() =>
            {
                var selectTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
                // The handler is an instance method of Home, so every realised cell's recognizer
                // keeps a reference to this page.
                selectTap.Tapped += this.SelectAudio_Tapped;

                var frame = new Frame
                {
                    BackgroundColor = Color.FromRgb(164, 86, 10),
                    Margin = new Thickness(0, 5),
                    BorderColor = Color.Black,
                    Padding = new Thickness(0)
                };
                // The frame carries the item's Id and Category in ClassId and AutomationId, bound
                // from the row's data.
                frame.SetBinding(Element.ClassIdProperty, "Id");
                frame.SetBinding(Element.AutomationIdProperty, "Category");
                // Because it is attached to the frame, the recognizer covers the whole row, header
                // and body alike.
                frame.GestureRecognizers.Add(selectTap);

                var outerGrid = new Grid
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Padding = new Thickness(2),
                    Margin = new Thickness(0),
                    VerticalOptions = LayoutOptions.FillAndExpand
                };
                outerGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                // The header row sizes to its labels, and the body row takes all remaining height.
                outerGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(4, GridUnitType.Star) });

                var headerGrid = new Grid
                {
                    Padding = new Thickness(0),
                    Margin = new Thickness(10, 0)
                };
                // headerGrid fills the Auto row, so that row's height follows the taller of the
                // Dosh label and the count stack.
                Grid.SetRow(headerGrid, 0);
                headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                // Two equal star columns follow the auto-sized Dosh column. The count sits in the
                // last one, on the right half of what remains.
                headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

                var doshLabel = new Label
                {
                    HorizontalOptions = LayoutOptions.Start,
                    TextColor = Color.White,
                    FontSize = 12
                };
                doshLabel.SetBinding(Label.TextProperty, "Dosh");
                // Column 0 is auto-sized, so a long Dosh text widens it and leaves less room for
                // the two star columns that share the rest.
                Grid.SetColumn(doshLabel, 0);
                Grid.SetRow(doshLabel, 0);
                headerGrid.Children.Add(doshLabel);

                var countStack = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.EndAndExpand
                };
                Grid.SetRow(countStack, 0);
                // Column 2 is the second star column; column 1 holds nothing and only spaces the
                // count away from Dosh.
                Grid.SetColumn(countStack, 2);

                var countCaption = new Label
                {
                    Text = "Count:",
                    TextColor = Color.White,
                    FontSize = 11
                };
                countStack.Children.Add(countCaption);

                var countLabel = new Label
                {
                    TextColor = Color.White,
                    FontSize = 12
                };
                countLabel.SetBinding(Label.TextProperty, "Count");
                // The caption and the value sit side by side in the horizontal stack, so the row
                // reads "Count:" followed by the bound value.
                countStack.Children.Add(countLabel);

                headerGrid.Children.Add(countStack);
                outerGrid.Children.Add(headerGrid);

                // HeightRequest fixes the body at 90 units, and the grid is centred in its row
                // rather than stretched across it.
                var bodyGrid = new Grid
                {
                    HorizontalOptions = LayoutOptions.Center,
                    HeightRequest = 90,
                    VerticalOptions = LayoutOptions.Center,
                    BackgroundColor = Color.FromRgb(245, 223, 185)
                };
                // Row 1 is the star-sized row, so the body takes the height left after the header.
                Grid.SetRow(bodyGrid, 1);
                bodyGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
                bodyGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                // The width splits 1 : 2.5 : 1 between the thumbnail, the remark and the star.
                bodyGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2.5, GridUnitType.Star) });
                bodyGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

                // Aspect.Fill stretches the thumbnail to the cell without keeping its proportions.
                var thumbnailImage = new Image { Aspect = Aspect.Fill };
                Grid.SetColumn(thumbnailImage, 0);
                Grid.SetRow(thumbnailImage, 0);
                thumbnailImage.SetBinding(Image.SourceProperty, "Thumbnail");
                bodyGrid.Children.Add(thumbnailImage);

                var remarkLabel = new Label
                {
                    Margin = new Thickness(5, 0),
                    HorizontalTextAlignment = TextAlignment.Start,
                    VerticalTextAlignment = TextAlignment.Center,
                    TextColor = Color.Black,
                    FontSize = 18
                };
                remarkLabel.SetBinding(Label.TextProperty, "Remark");
                Grid.SetRow(remarkLabel, 0);
                Grid.SetColumn(remarkLabel, 1);
                bodyGrid.Children.Add(remarkLabel);

                var favImage = new Image
                {
                    Margin = new Thickness(5, 0),
                    HeightRequest = 28,
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.Center,
                    WidthRequest = 40
                };
                Grid.SetRow(favImage, 0);
                Grid.SetColumn(favImage, 2);
                // favImage_Tapped switches the model's FavouriteImage between "Star.png" and
                // "StarH.png" and then reassigns the list's ItemsSource, which rebuilds the rows
                // so this binding shows the new star.
                favImage.SetBinding(Image.SourceProperty, "FavouriteImage");
                // The star carries the item's Id in ClassId, the same value as its frame.
                favImage.SetBinding(Element.ClassIdProperty, "Id");

                var favTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
                // The star has its own recognizer, separate from the frame's select tap.
                favTap.Tapped += this.favImage_Tapped;
                // favImage_Tapped casts the sender to Image and converts its ClassId with
                // Convert.ToInt32, so this recognizer must stay on the Image itself and the bound
                // Id must be a whole number.
                favImage.GestureRecognizers.Add(favTap);
                bodyGrid.Children.Add(favImage);

                outerGrid.Children.Add(bodyGrid);
                frame.Content = outerGrid;

                // The frame is returned inside a ViewCell, the cell type that hosts an arbitrary
                // view as a list row.
                return new ViewCell { View = frame };
            });
        }
        #endregion
    }
}
