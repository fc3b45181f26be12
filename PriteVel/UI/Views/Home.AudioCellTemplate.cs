/*
 * Builds, in code, the visual tree for one audio row and binds it to that row's item. A Frame
 * holds a two-row grid: the header shows the item's Dosh and Count, and the content band shows its
 * Thumbnail, Remark and FavouriteImage. Every Binding resolves against the cell's binding context.
 * Taps are handed back to the owning Home page through `root`: a tap anywhere on the frame goes to
 * SelectAudio_Tapped, and a tap on the favourite image goes to favImage_Tapped. `root` must be
 * assigned before LoadDataTemplate runs.
 */
namespace PriteVel.UI.Views {
    using Xamarin.Forms;

    public partial class Home : ContentPage {

        // Builds the cell used for each audio entry in the list.
        private sealed partial class AudioCellTemplate {

            /// <summary>
            /// Owning page whose tap handlers each cell subscribes to. It is dereferenced when the
            /// handlers are attached, so a null value throws inside LoadDataTemplate.
            /// </summary>
            internal Home root;

            /// <summary>
            /// Each call builds a new, separate view tree, so no control is shared between rows.
            /// </summary>
            internal object LoadDataTemplate() {
                ViewCell cell = new ViewCell();

                Frame frame = new Frame();
                // Putting the item's Id and Category on the frame lets code that receives the
                // frame as a sender read them without touching the binding context.
                frame.SetBinding(Element.ClassIdProperty, new Binding("Id"));
                frame.SetBinding(Element.AutomationIdProperty, new Binding("Category"));
                // Color components are 0–1 fractions, and alpha 1 makes the background opaque.
                frame.BackgroundColor = new Color(0.6431372761726379, 0.33725491166114807, 0.03921568766236305, 1);
                frame.Margin = new Thickness(0, 5);
                frame.BorderColor = Color.Black;
                frame.Padding = new Thickness(0);

                TapGestureRecognizer selectTap = new TapGestureRecognizer();
                selectTap.NumberOfTapsRequired = 1;
                // Subscribing here throws if `root` has not been set yet.
                selectTap.Tapped += root.SelectAudio_Tapped;
                frame.GestureRecognizers.Add(selectTap);

                Grid outerGrid = new Grid();
                outerGrid.HorizontalOptions = LayoutOptions.FillAndExpand;
                outerGrid.Padding = new Thickness(2);
                outerGrid.Margin = new Thickness(0);
                outerGrid.VerticalOptions = LayoutOptions.FillAndExpand;
                // Row 0 sizes itself to the header. Row 1 is the only star row, so its weight of 4
                // still gives it all of the remaining height.
                outerGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                outerGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(4, GridUnitType.Star) });

                Grid headerGrid = new Grid();
                Grid.SetRow(headerGrid, 0);
                headerGrid.Padding = new Thickness(0);
                headerGrid.Margin = new Thickness(10, 0);
                // Column 0 shrinks to fit the Dosh label, and column 1 takes the rest of the
                // width.
                headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

                Label doshLabel = new Label();
                doshLabel.SetBinding(Label.TextProperty, new Binding("Dosh"));
                Grid.SetColumn(doshLabel, 0);
                doshLabel.HorizontalOptions = LayoutOptions.Start;
                doshLabel.TextColor = Color.White;
                Grid.SetRow(doshLabel, 0);
                doshLabel.FontSize = 12;
                headerGrid.Children.Add(doshLabel);

                StackLayout countStack = new StackLayout();
                countStack.Orientation = StackOrientation.Horizontal;
                // EndAndExpand pushes the caption and value to the right edge of column 1.
                countStack.HorizontalOptions = LayoutOptions.EndAndExpand;
                Grid.SetRow(countStack, 0);
                Grid.SetColumn(countStack, 1);

                Label countCaption = new Label();
                countCaption.Text = "Count:";
                countCaption.TextColor = Color.White;
                countCaption.FontSize = 11;
                countStack.Children.Add(countCaption);

                Label countLabel = new Label();
                countLabel.SetBinding(Label.TextProperty, new Binding("Count"));
                countLabel.TextColor = Color.White;
                countLabel.FontSize = 12;
                countStack.Children.Add(countLabel);

                headerGrid.Children.Add(countStack);
                outerGrid.Children.Add(headerGrid);

                Grid contentGrid = new Grid();
                Grid.SetRow(contentGrid, 1);
                contentGrid.HorizontalOptions = LayoutOptions.Center;
                // A fixed height of 90 sets the content band's height, and the single star row
                // fills it.
                contentGrid.HeightRequest = 90;
                contentGrid.VerticalOptions = LayoutOptions.Center;
                contentGrid.BackgroundColor = new Color(0.9607843160629272, 0.8745098114013672, 0.7254902124404907, 1);
                contentGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
                // The three columns split the width 1 : 2.5 : 1. For example, a 270-unit width is
                // divided by 4.5 units into 60, 150 and 60.
                contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2.5, GridUnitType.Star) });
                contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

                Image thumbnail = new Image();
                Grid.SetColumn(thumbnail, 0);
                Grid.SetRow(thumbnail, 0);
                // Fill stretches the thumbnail to its cell on both axes, so the image's aspect
                // ratio is not kept.
                thumbnail.Aspect = Aspect.Fill;
                thumbnail.SetBinding(Image.SourceProperty, new Binding("Thumbnail"));
                contentGrid.Children.Add(thumbnail);

                Label remarkLabel = new Label();
                remarkLabel.SetBinding(Label.TextProperty, new Binding("Remark"));
                Grid.SetRow(remarkLabel, 0);
                Grid.SetColumn(remarkLabel, 1);
                remarkLabel.Margin = new Thickness(5, 0);
                remarkLabel.HorizontalTextAlignment = TextAlignment.Start;
                remarkLabel.VerticalTextAlignment = TextAlignment.Center;
                remarkLabel.TextColor = Color.Black;
                remarkLabel.FontSize = 18;
                contentGrid.Children.Add(remarkLabel);

                Image favImage = new Image();
                Grid.SetRow(favImage, 0);
                Grid.SetColumn(favImage, 2);
                favImage.Margin = new Thickness(5, 0);
                favImage.SetBinding(Image.SourceProperty, new Binding("FavouriteImage"));
                // The image carries the item's Id as well, so the favourite tap handler can tell
                // from its sender which item was tapped.
                favImage.SetBinding(Element.ClassIdProperty, new Binding("Id"));
                favImage.HeightRequest = 28;
                favImage.VerticalOptions = LayoutOptions.Center;
                favImage.HorizontalOptions = LayoutOptions.Center;
                favImage.WidthRequest = 40;

                // This recognizer sits on the image, separate from the whole-frame one above.
                TapGestureRecognizer favTap = new TapGestureRecognizer();
                favTap.Tapped += root.favImage_Tapped;
                favTap.NumberOfTapsRequired = 1;
                favImage.GestureRecognizers.Add(favTap);
                contentGrid.Children.Add(favImage);

                outerGrid.Children.Add(contentGrid);

                // The frame becomes the cell's root view, and the finished cell is returned to the
                // list.
                frame.Content = outerGrid;
                cell.View = frame;
                return cell;
            }
        }
    }
}
