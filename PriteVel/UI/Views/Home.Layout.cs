/*
 * Builds the Home page in code. Row 1 holds three stacked panels: categories, a category's audio
 * and favourite audio. Only the category panel starts visible, so handlers switch between panels
 * by toggling IsVisible. The hidden full player is added to the root grid after the home grid in
 * the same row, so it draws on top when shown. Both audio lists get their own AudioCellTemplate
 * with root set to this page.
 */
using PriteVel.Classes;
using Newtonsoft.Json;
using Plugin.Connectivity;
using RestSharp;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net.Http;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PriteVel.UI.Views
{
    public partial class Home : ContentPage
    {
        /// <summary>
        /// These controls are assigned only in InitializeComponent, so they stay null until it has
        /// run.
        /// </summary>
        private Image NavigationImage;
        private Grid GridHome;
        private Grid GridOption;
        private Image btnCategory;
        private Image btnFavAudio;
        private StackLayout StackHome;
        private ListView CategoryFlowList;
        private StackLayout StackCategoryAudio;
        private ImageButton btnPlayAll;
        private ListView categoryAudioListView;
        private StackLayout StackFavouriteAudio;
        private ImageButton btnPlayAllFav;
        private Image imgNoData;
        private Label lblFavText;
        private ListView categoryFavAudioListView;
        /// <summary>
        /// Buffering belongs to the mini player, and BufferingAudio is the matching spinner in the
        /// full player.
        /// </summary>
        private Grid Buffering;
        private StackLayout StackMenu;
        private Image CategoryMenu;
        private Label lblDosh;
        private Label lblRemark;
        private Image btnPlay;
        private Grid GridAudio;
        private Label lblCategoryAudio;
        private Label lblTrackAudio;
        private Label lblDoshAudio;
        private Image CategoryAudioImg;
        private Label lblMantraAudio;
        private Grid BufferingAudio;
        private Label lblDoshAudioWithTrack;
        private Image favImage;
        private Image btnPrevAudio;
        private Image btnPlayAudio;
        private Image btnNextAudio;
        private Image btnSettingsAudio;

        /// <summary>
        /// The press effect scales a button to 0.9 and back to 1. Each button gets a freshly built
        /// VisualStateGroupList. The mini player's play image and the full player's play image both
        /// call btnPlay_Clicked.
        /// </summary>
        private void InitializeComponent()
        {
            VisualStateGroupList CreatePressedStates()
            {
                var normalState = new VisualState { Name = "Normal" };
                normalState.Setters.Add(new Setter { Property = VisualElement.ScaleProperty, Value = 1d });
                var pressedState = new VisualState { Name = "Pressed" };
                pressedState.Setters.Add(new Setter { Property = VisualElement.ScaleProperty, Value = 0.9 });
                var commonStates = new VisualStateGroup { Name = "CommonStates" };
                commonStates.States.Add(normalState);
                commonStates.States.Add(pressedState);
                return new VisualStateGroupList { commonStates };
            }

            NavigationPage.SetHasBackButton(this, false);

            NavigationImage = new Image
            {
                Source = ImageSource.FromFile("toplogo.png"),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Aspect = Aspect.AspectFit,
                HeightRequest = 30
            };
            NavigationPage.SetTitleView(this, NavigationImage);

            var settingsItem = new ToolbarItem { Order = ToolbarItemOrder.Secondary, Priority = 1, Text = "Settings" };
            settingsItem.Clicked += Settings_Clicked;
            ToolbarItems.Add(settingsItem);

            var exitItem = new ToolbarItem { Order = ToolbarItemOrder.Secondary, Priority = 1, Text = "Exit" };
            exitItem.Clicked += Exit_Clicked;
            ToolbarItems.Add(exitItem);

            var rootGrid = new Grid();
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

            var background = new FFImageLoading.Forms.CachedImage
            {
                Style = (Style)Xamarin.Forms.Application.Current.Resources["ffImageStyle1"],
                Source = ImageSource.FromFile("bg.jpg")
            };
            Grid.SetRow(background, 0);
            rootGrid.Children.Add(background);

            // Home screen
            GridHome = new Grid { Margin = new Thickness(0, 0, 0, 5), Padding = new Thickness(0) };
            Grid.SetRow(GridHome, 0);
            GridHome.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            GridHome.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            GridHome.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            GridHome.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            GridOption = new Grid { HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.FillAndExpand };
            Grid.SetRow(GridOption, 0);

            var optionGrid = new Grid();
            optionGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            optionGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1) });
            optionGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            optionGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            btnCategory = new Image
            {
                Margin = new Thickness(0, 10, 0, 5),
                HeightRequest = 49,
                Aspect = Aspect.AspectFit,
                HorizontalOptions = LayoutOptions.CenterAndExpand
            };
            Grid.SetRow(btnCategory, 0);
            Grid.SetColumn(btnCategory, 0);
            var categoryTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            categoryTap.Tapped += btnCategory_Clicked;
            btnCategory.GestureRecognizers.Add(categoryTap);
            optionGrid.Children.Add(btnCategory);

            btnFavAudio = new Image
            {
                Margin = new Thickness(0, 10, 0, 5),
                ClassId = "Favourites",
                HeightRequest = 49,
                Aspect = Aspect.AspectFit,
                HorizontalOptions = LayoutOptions.CenterAndExpand
            };
            Grid.SetRow(btnFavAudio, 0);
            Grid.SetColumn(btnFavAudio, 1);
            var favAudioTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            favAudioTap.Tapped += btnFavAudio_Clicked;
            btnFavAudio.GestureRecognizers.Add(favAudioTap);
            optionGrid.Children.Add(btnFavAudio);

            var optionLine = new Image { Source = ImageSource.FromFile("Line.png"), HorizontalOptions = LayoutOptions.FillAndExpand };
            Grid.SetRow(optionLine, 1);
            Grid.SetColumn(optionLine, 0);
            Grid.SetColumnSpan(optionLine, 2);
            optionGrid.Children.Add(optionLine);

            GridOption.Children.Add(optionGrid);
            GridHome.Children.Add(GridOption);

            // Category list
            StackHome = new StackLayout { Margin = new Thickness(0, 10, 0, 0) };
            Grid.SetRow(StackHome, 1);

            CategoryFlowList = new ListView(ListViewCachingStrategy.RecycleElementAndDataTemplate)
            {
                VerticalScrollBarVisibility = ScrollBarVisibility.Default,
                HorizontalScrollBarVisibility = ScrollBarVisibility.Never,
                SeparatorVisibility = SeparatorVisibility.None,
                SelectionMode = ListViewSelectionMode.None,
                HasUnevenRows = true
            };
            Grid.SetRow(CategoryFlowList, 1);
            CategoryFlowList.ItemTemplate = CategoryItemTemplate;
            StackHome.Children.Add(CategoryFlowList);
            GridHome.Children.Add(StackHome);

            // Audio of a category
            StackCategoryAudio = new StackLayout { IsVisible = false, Margin = new Thickness(0, 10, 0, 0) };
            Grid.SetRow(StackCategoryAudio, 1);

            btnPlayAll = new ImageButton
            {
                Source = ImageSource.FromFile("PlayAll.png"),
                Margin = new Thickness(0, 0, 0, 0),
                HeightRequest = 40,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                BackgroundColor = Color.Transparent
            };
            btnPlayAll.Clicked += btnPlayAll_Clicked;
            VisualStateManager.SetVisualStateGroups(btnPlayAll, CreatePressedStates());
            StackCategoryAudio.Children.Add(btnPlayAll);

            var categoryAudioOuterGrid = new Grid { ColumnSpacing = 0, RowSpacing = 0 };
            categoryAudioOuterGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

            var categoryAudioGrid = new Grid { Padding = new Thickness(0), Margin = new Thickness(15, 15) };
            Grid.SetRow(categoryAudioGrid, 0);

            categoryAudioListView = new ListView(ListViewCachingStrategy.RecycleElementAndDataTemplate)
            {
                VerticalScrollBarVisibility = ScrollBarVisibility.Default,
                HorizontalScrollBarVisibility = ScrollBarVisibility.Never,
                SeparatorVisibility = SeparatorVisibility.None,
                SelectionMode = ListViewSelectionMode.None,
                HasUnevenRows = true
            };
            var categoryAudioItemTemplate = new AudioCellTemplate { root = this };
            categoryAudioListView.ItemTemplate = new DataTemplate(categoryAudioItemTemplate.LoadDataTemplate);
            categoryAudioGrid.Children.Add(categoryAudioListView);
            categoryAudioOuterGrid.Children.Add(categoryAudioGrid);
            StackCategoryAudio.Children.Add(categoryAudioOuterGrid);
            GridHome.Children.Add(StackCategoryAudio);

            // Favourite audio
            StackFavouriteAudio = new StackLayout { IsVisible = false, Margin = new Thickness(0, 10, 0, 0) };
            Grid.SetRow(StackFavouriteAudio, 1);

            btnPlayAllFav = new ImageButton
            {
                Source = ImageSource.FromFile("PlayAll.png"),
                Margin = new Thickness(0, 0, 0, 0),
                HeightRequest = 40,
                IsVisible = false,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                BackgroundColor = Color.Transparent
            };
            btnPlayAllFav.Clicked += btnPlayAllFav_Clicked;
            VisualStateManager.SetVisualStateGroups(btnPlayAllFav, CreatePressedStates());
            StackFavouriteAudio.Children.Add(btnPlayAllFav);

            imgNoData = new Image
            {
                Source = ImageSource.FromFile("NoData.png"),
                HeightRequest = 60,
                WidthRequest = 80,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            StackFavouriteAudio.Children.Add(imgNoData);

            lblFavText = new Label
            {
                Text = "Please add some favourites",
                HorizontalTextAlignment = TextAlignment.Center,
                FontSize = 20,
                TextColor = Color.White,
                Margin = new Thickness(0, 10, 0, 0)
            };
            StackFavouriteAudio.Children.Add(lblFavText);

            var favAudioOuterGrid = new Grid { ColumnSpacing = 0, RowSpacing = 0 };
            favAudioOuterGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

            var favAudioGrid = new Grid { Padding = new Thickness(0), Margin = new Thickness(15, 15) };
            Grid.SetRow(favAudioGrid, 0);

            categoryFavAudioListView = new ListView(ListViewCachingStrategy.RecycleElementAndDataTemplate)
            {
                VerticalScrollBarVisibility = ScrollBarVisibility.Default,
                HorizontalScrollBarVisibility = ScrollBarVisibility.Never,
                SeparatorVisibility = SeparatorVisibility.None,
                SelectionMode = ListViewSelectionMode.None,
                HasUnevenRows = true
            };
            var favouriteAudioItemTemplate = new AudioCellTemplate { root = this };
            categoryFavAudioListView.ItemTemplate = new DataTemplate(favouriteAudioItemTemplate.LoadDataTemplate);
            favAudioGrid.Children.Add(categoryFavAudioListView);
            favAudioOuterGrid.Children.Add(favAudioGrid);
            StackFavouriteAudio.Children.Add(favAudioOuterGrid);
            GridHome.Children.Add(StackFavouriteAudio);

            // Mini player
            var playerStack = new StackLayout { Padding = new Thickness(0) };
            Grid.SetRow(playerStack, 2);

            Buffering = new Grid
            {
                Padding = new Thickness(0),
                IsVisible = false,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.EndAndExpand,
                HeightRequest = 30,
                BackgroundColor = Color.Transparent
            };
            Buffering.Children.Add(new ActivityIndicator
            {
                Color = Color.White,
                HorizontalOptions = LayoutOptions.Center,
                IsRunning = true,
                HeightRequest = 40,
                VerticalOptions = LayoutOptions.CenterAndExpand
            });
            playerStack.Children.Add(Buffering);

            StackMenu = new StackLayout { Padding = new Thickness(0), Orientation = StackOrientation.Vertical, IsVisible = false };
            var stackMenuTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            stackMenuTap.Tapped += StackMenu_Tapped;
            StackMenu.GestureRecognizers.Add(stackMenuTap);

            StackMenu.Children.Add(new Image { Source = ImageSource.FromFile("Line.png"), HorizontalOptions = LayoutOptions.FillAndExpand });

            var menuRow = new StackLayout { Orientation = StackOrientation.Horizontal };

            CategoryMenu = new Image
            {
                HeightRequest = 60,
                WidthRequest = 60,
                Margin = new Thickness(10, 0, 0, 0),
                VerticalOptions = LayoutOptions.StartAndExpand
            };
            menuRow.Children.Add(CategoryMenu);

            var menuTextStack = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                Margin = new Thickness(10, 0, 0, 0),
                VerticalOptions = LayoutOptions.CenterAndExpand
            };

            lblDosh = new Label
            {
                FontSize = 18,
                TextColor = Color.White,
                LineBreakMode = LineBreakMode.TailTruncation,
                FontAttributes = FontAttributes.Bold
            };
            menuTextStack.Children.Add(lblDosh);

            var remarkStack = new StackLayout { Orientation = StackOrientation.Horizontal };
            lblRemark = new Label
            {
                FontSize = 16,
                TextColor = Color.White,
                LineBreakMode = LineBreakMode.TailTruncation,
                FontAttributes = FontAttributes.Bold
            };
            remarkStack.Children.Add(lblRemark);
            menuTextStack.Children.Add(remarkStack);
            menuRow.Children.Add(menuTextStack);

            btnPlay = new Image
            {
                Source = ImageSource.FromFile("Play.png"),
                HeightRequest = 50,
                WidthRequest = 50,
                Margin = new Thickness(0, 0, 15, 0),
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            var playTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            playTap.Tapped += btnPlay_Clicked;
            btnPlay.GestureRecognizers.Add(playTap);
            menuRow.Children.Add(btnPlay);

            StackMenu.Children.Add(menuRow);
            playerStack.Children.Add(StackMenu);
            GridHome.Children.Add(playerStack);

            // Banner
            var bannerStack = new StackLayout();
            Grid.SetRow(bannerStack, 3);
            bannerStack.Children.Add(new PriteVel.Classes.AdBanner1
            {
                HeightRequest = 50,
                BackgroundColor = Color.Transparent,
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Fill
            });
            GridHome.Children.Add(bannerStack);

            rootGrid.Children.Add(GridHome);

            // Full audio player
            GridAudio = new Grid
            {
                Margin = new Thickness(0, 0, 0, 0),
                BackgroundColor = Color.FromHex("#542F18"),
                IsVisible = false
            };
            Grid.SetRow(GridAudio, 0);
            GridAudio.RowDefinitions.Add(new RowDefinition { Height = new GridLength(55) });
            GridAudio.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            GridAudio.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            var headerFrame = new Frame { Padding = new Thickness(0) };
            Grid.SetRow(headerFrame, 0);

            var headerStack = new StackLayout
            {
                Padding = new Thickness(0),
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(10, 0, 15, 0)
            };

            var headerTextStack = new StackLayout { Padding = new Thickness(0), Spacing = 0, Margin = new Thickness(0, 5, 0, 5) };

            lblCategoryAudio = new Label
            {
                FontSize = 16,
                TextColor = Color.Black,
                FontAttributes = FontAttributes.Bold,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            headerTextStack.Children.Add(lblCategoryAudio);

            lblTrackAudio = new Label
            {
                FontSize = 16,
                TextColor = Color.Black,
                FontAttributes = FontAttributes.Bold,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            headerTextStack.Children.Add(lblTrackAudio);
            headerStack.Children.Add(headerTextStack);

            var closeButton = new ImageButton
            {
                Source = ImageSource.FromFile("Close.png"),
                Margin = new Thickness(0, 5, 0, 5),
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                BackgroundColor = Color.Transparent
            };
            closeButton.Clicked += Close_Clicked;
            VisualStateManager.SetVisualStateGroups(closeButton, CreatePressedStates());
            headerStack.Children.Add(closeButton);

            headerFrame.Content = headerStack;
            GridAudio.Children.Add(headerFrame);

            var contentGrid = new Grid { VerticalOptions = LayoutOptions.FillAndExpand, Padding = new Thickness(0) };
            Grid.SetRow(contentGrid, 1);

            var contentStack = new StackLayout { VerticalOptions = LayoutOptions.FillAndExpand };

            var contentFrame = new Frame
            {
                CornerRadius = 15f,
                Padding = new Thickness(0),
                Margin = new Thickness(15),
                BorderColor = Color.FromHex("#F5DFB9"),
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            var contentInnerGrid = new Grid { VerticalOptions = LayoutOptions.FillAndExpand, BackgroundColor = Color.FromHex("#A4560A") };

            lblDoshAudio = new Label
            {
                HorizontalTextAlignment = TextAlignment.Center,
                Margin = new Thickness(0, 5),
                FontAttributes = FontAttributes.Bold,
                FontSize = 18,
                TextColor = Color.White
            };
            contentInnerGrid.Children.Add(lblDoshAudio);

            var imageFrame = new Frame
            {
                BackgroundColor = Color.FromHex("#F5DFB9"),
                Margin = new Thickness(0, 45, 0, 0),
                CornerRadius = 0f,
                BorderColor = Color.FromHex("#F5DFB9"),
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            var imageGrid = new Grid
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Padding = new Thickness(30, 0),
                BackgroundColor = Color.FromHex("#F5DFB9"),
                VerticalOptions = LayoutOptions.StartAndExpand
            };
            imageGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            imageGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

            CategoryAudioImg = new Image
            {
                Source = ImageSource.FromFile("aries"),
                Aspect = Aspect.AspectFit,
                BackgroundColor = Color.Transparent,
                Margin = new Thickness(0)
            };
            Grid.SetRow(CategoryAudioImg, 0);
            imageGrid.Children.Add(CategoryAudioImg);

            lblMantraAudio = new Label
            {
                FontAttributes = FontAttributes.Bold,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center,
                FontSize = 20,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                TextColor = Color.Black
            };
            Grid.SetRow(lblMantraAudio, 1);
            imageGrid.Children.Add(lblMantraAudio);

            imageFrame.Content = imageGrid;
            contentInnerGrid.Children.Add(imageFrame);

            var centerStack = new StackLayout { HorizontalOptions = LayoutOptions.CenterAndExpand, VerticalOptions = LayoutOptions.CenterAndExpand };
            Grid.SetRow(centerStack, 0);
            contentInnerGrid.Children.Add(centerStack);

            contentFrame.Content = contentInnerGrid;
            contentStack.Children.Add(contentFrame);
            contentGrid.Children.Add(contentStack);
            GridAudio.Children.Add(contentGrid);

            var controlGrid = new Grid { VerticalOptions = LayoutOptions.FillAndExpand, HorizontalOptions = LayoutOptions.CenterAndExpand };
            Grid.SetRow(controlGrid, 2);
            controlGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(40) });
            controlGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            controlGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(50) });

            BufferingAudio = new Grid
            {
                Padding = new Thickness(0),
                IsVisible = false,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.EndAndExpand,
                HeightRequest = 30,
                BackgroundColor = Color.Transparent
            };
            Grid.SetRow(BufferingAudio, 0);
            BufferingAudio.Children.Add(new ActivityIndicator
            {
                Color = Color.White,
                HorizontalOptions = LayoutOptions.Center,
                IsRunning = true,
                HeightRequest = 40,
                VerticalOptions = LayoutOptions.CenterAndExpand
            });
            controlGrid.Children.Add(BufferingAudio);

            var controlInnerGrid = new Grid
            {
                VerticalOptions = LayoutOptions.EndAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Margin = new Thickness(0, 0, 0, 0)
            };
            Grid.SetRow(controlInnerGrid, 1);
            controlInnerGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            controlInnerGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            lblDoshAudioWithTrack = new Label
            {
                HorizontalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                TextColor = Color.White,
                Text = "Time Span",
                FontSize = Device.GetNamedSize(NamedSize.Title, typeof(Label)),
                FontAttributes = FontAttributes.Bold,
                Margin = new Thickness(10, 0, 10, 0),
                LineBreakMode = LineBreakMode.TailTruncation
            };
            Grid.SetRow(lblDoshAudioWithTrack, 0);
            controlInnerGrid.Children.Add(lblDoshAudioWithTrack);

            var buttonStack = new StackLayout
            {
                Spacing = 20,
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            Grid.SetRow(buttonStack, 1);

            favImage = new Image { HeightRequest = 30, WidthRequest = 40, Margin = new Thickness(0, 0, 10, 0) };
            var favTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            favTap.Tapped += favImage_Tapped;
            favImage.GestureRecognizers.Add(favTap);
            buttonStack.Children.Add(favImage);

            btnPrevAudio = new Image
            {
                Source = ImageSource.FromFile("Previous.png"),
                HeightRequest = 30,
                WidthRequest = 30,
                Margin = new Thickness(10, 0, 0, 0)
            };
            var prevTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            prevTap.Tapped += btnPrev_Clicked;
            btnPrevAudio.GestureRecognizers.Add(prevTap);
            buttonStack.Children.Add(btnPrevAudio);

            btnPlayAudio = new Image
            {
                Source = ImageSource.FromFile("Play.png"),
                HeightRequest = 50,
                WidthRequest = 50,
                Margin = new Thickness(10, 0, 10, 0)
            };
            var playAudioTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            playAudioTap.Tapped += btnPlay_Clicked;
            btnPlayAudio.GestureRecognizers.Add(playAudioTap);
            buttonStack.Children.Add(btnPlayAudio);

            btnNextAudio = new Image
            {
                Source = ImageSource.FromFile("NextAudio.png"),
                HeightRequest = 30,
                WidthRequest = 30,
                Margin = new Thickness(0, 0, 10, 0)
            };
            var nextTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            nextTap.Tapped += btnNext_Clicked;
            btnNextAudio.GestureRecognizers.Add(nextTap);
            buttonStack.Children.Add(btnNextAudio);

            btnSettingsAudio = new Image { BackgroundColor = Color.Transparent, Source = ImageSource.FromFile("set.png") };
            Grid.SetRow(btnSettingsAudio, 0);
            Grid.SetColumn(btnSettingsAudio, 4);
            var countTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            countTap.Tapped += countchange_clicked;
            btnSettingsAudio.GestureRecognizers.Add(countTap);
            buttonStack.Children.Add(btnSettingsAudio);

            controlInnerGrid.Children.Add(buttonStack);
            controlGrid.Children.Add(controlInnerGrid);
            GridAudio.Children.Add(controlGrid);

            rootGrid.Children.Add(GridAudio);

            Content = rootGrid;
        }


        protected async override void OnAppearing()
        {
                       
            
        }
    }
}
