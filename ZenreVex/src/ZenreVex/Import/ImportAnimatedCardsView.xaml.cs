/*
 * Plays a card-stack animation for an import view, driven by four view-model events. Each card is
 * an Image and a shadow Image added to RootGrid as a pair. The two images share one
 * TranslateTransform that starts one parent-Border height above its resting spot, so animating the
 * transform to zero drops both images in. Later handlers find earlier cards by their position in
 * RootGrid.Children, so the order in which OnViewLoaded and the handlers create children is what
 * their fixed indices rely on. Multi-stage moves are chained through the Completed callbacks of
 * DoubleAnimation.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using Common;

namespace ZenreVex.Import
{
	/// <summary>
	///   Interaction logic for ImportAnimatedCardsView.xaml
	/// </summary>
	public partial class ImportAnimatedCardsView
	{
		/// <summary>
		/// 1000 ms; the staged follow-up moves use half of it, 500 ms.
		/// </summary>
		private readonly int animationLength = (int) TimeSpan.FromSeconds(1.0).TotalMilliseconds;

		public ImportAnimatedCardsView()
		{
			InitializeComponent();
			Loaded += OnViewLoaded;
		}

		#region init

		private void OnViewLoaded(object sender, RoutedEventArgs e)
		{
			Image shadow;

			TranslateTransform card1Transform;
			TranslateTransform card2Transform;

			// A DataContext that is not an ImportViewModel throws InvalidCastException here, and a
			// null one throws NullReferenceException on the next line.
			var viewModel = (ImportViewModel) DataContext;

			viewModel.FirstLightImportStarted += OnFirstLightImportStarted;
			viewModel.NotFirstLightImportStarted += OnLightImportStarted;
			viewModel.BuildStatsAfterLightImportStarted += OnBuildStatsAfterLightImportStarted;
			viewModel.BuildStatsWithoutLightImportStarted += OnBuildStatsStarted;

			// The events are subscribed before this check, so later stages still animate when a
			// non-empty database skips the initial drop.
			if (!viewModel.IsDatabaseEmpty)
			{
				return;
			}

			// Creation order fixes the indices. On an initially empty RootGrid the shadow is child
			// 0, card3 and its shadow are 1 and 2, card2 is 3 and 4, and card1 is 5 and 6, so
			// GetCardImage(2) and GetCardImage(4) below are the shadows of card3 and card2.
			shadow = CreateShadow();
			card1Transform = CreateCardTranslateTransform(3);
			card2Transform = CreateCardTranslateTransform(2);
			TranslateTransform card3Transform = CreateCardTranslateTransform(1);

			// All three cards fall together for 1000 ms. Only card3's completion fans the stack,
			// moving card3 to (-50,-160) and card2 to (-25,-80) over 500 ms while card1 stays at
			// rest.
			AnimateTranslateTransformY(0.0, card3Transform, EasingMode.EaseOut, animationLength, () =>
			{
				AnimateTranslateTransformY(-160.0, card3Transform, EasingMode.EaseInOut, animationLength / 2, null);
				AnimateTranslateTransformX(-50.0, card3Transform, EasingMode.EaseInOut, animationLength / 2, null);

				AnimateTranslateTransformY(-80.0, card2Transform, EasingMode.EaseInOut, animationLength / 2, null);
				AnimateTranslateTransformX(-25.0, card2Transform, EasingMode.EaseInOut, animationLength / 2, null);

				GetCardImage(2).AnimateOpacity(1, animationLength / 2, new ExponentialEase {EasingMode = EasingMode.EaseInOut},
					FillBehavior.HoldEnd, null, 0);
				GetCardImage(4).AnimateOpacity(1, animationLength / 2, new ExponentialEase {EasingMode = EasingMode.EaseInOut},
					FillBehavior.HoldEnd, null, 0);
			});
			AnimateTranslateTransformY(0.0, card2Transform, EasingMode.EaseOut, animationLength, null);
			AnimateTranslateTransformY(0.0, card1Transform, EasingMode.EaseOut, animationLength, null);

			shadow.Opacity = 0.0;
			shadow.AnimateOpacity(1.0, animationLength/2, null, FillBehavior.HoldEnd, null, animationLength/2);
		}

		private void AnimateTranslateTransformX(double value, TranslateTransform translateTransform, EasingMode easingMode,
			int time, Action onCompleted)
		{
			// Only the target is given, so the animation starts from the property's current value,
			// and BeginAnimation replaces any animation already running on that property; the
			// default HoldEnd keeps the final offset.
			var animation = new DoubleAnimation(value,
				TimeSpan.FromMilliseconds(time))
			{
				EasingFunction = new ExponentialEase {EasingMode = easingMode}
			};

			// onCompleted lets callers chain the next stage after this move finishes.
			if (onCompleted != null)
			{
				animation.Completed += (s, e) => onCompleted();
			}

			translateTransform.BeginAnimation(TranslateTransform.XProperty,
				animation);
		}
		private void AnimateTranslateTransformY(double value, TranslateTransform translateTransform, EasingMode easingMode,
			int time, Action onCompleted)
		{
			var animation = new DoubleAnimation(value,
				TimeSpan.FromMilliseconds(time))
			{
				EasingFunction = new ExponentialEase { EasingMode = easingMode }
			};

			if (onCompleted != null)
			{
				animation.Completed += (s, e) => onCompleted();
			}

			translateTransform.BeginAnimation(TranslateTransform.YProperty,
				animation);
		}

		/// <summary>
		/// In the layout from OnViewLoaded, index 5 is card1 and index 3 is card2. Both return to
		/// (0,0), and card1's completion starts MoveHandHistoryCard.
		/// </summary>
		public void OnFirstLightImportStarted()
		{
			TranslateTransform firstCardTransform;
			TranslateTransform fourthCardTransform;

			firstCardTransform = GetCardTranslateTransform(5);
			fourthCardTransform = GetCardTranslateTransform(3);

			AnimateTranslateTransformX(0.0, firstCardTransform, EasingMode.EaseInOut, animationLength, MoveHandHistoryCard);
			AnimateTranslateTransformX(0.0, fourthCardTransform, EasingMode.EaseInOut, animationLength, null);
			AnimateTranslateTransformY(0.0, firstCardTransform, EasingMode.EaseInOut, animationLength, null);
			AnimateTranslateTransformY(0.0, fourthCardTransform, EasingMode.EaseInOut, animationLength, null);
		}

		/// <summary>
		/// Clearing RootGrid restarts the indexing: the shadow becomes child 0 and card4 with its
		/// shadow becomes 1 and 2, which OnBuildStatsAfterNonFirstLightImport relies on.
		/// </summary>
		public void OnLightImportStarted()
		{
			TranslateTransform card1Transform;
			// Remove cards
			RootGrid.Children.Clear();
			// Show shadow

			CreateShadow().AnimateOpacity(1, animationLength / 2, new ExponentialEase {EasingMode = EasingMode.EaseOut},
				FillBehavior.HoldEnd, null, animationLength / 2);

			// Move card 4
			card1Transform = CreateCardTranslateTransform(4);

			AnimateTranslateTransformY(0.0, card1Transform, EasingMode.EaseInOut, animationLength, null);
		}

		public void OnBuildStatsAfterLightImportStarted()
		{
			TranslateTransform card1Transform;
			// Five or more children means the first-import layout is present; there, after
			// MoveHandHistoryCard, card4 sits at index 7. Fewer children, such as the three left
			// by OnLightImportStarted, take the other branch.
			if (RootGrid.Children.Count >= 5)
			{
				// move card 7
				card1Transform = GetCardTranslateTransform(7);

				// card4 returns to rest, and its completion adds card3 through MoveLastCard.
				AnimateTranslateTransformY(0, card1Transform, EasingMode.EaseInOut, animationLength, MoveLastCard);
				AnimateTranslateTransformX(0, card1Transform, EasingMode.EaseInOut, animationLength, null);
			}
			else
			{
				OnBuildStatsAfterNonFirstLightImport();
			}
		}

		#endregion

		#region end

		/// <summary>
		/// Starts a fresh stack of the shadow and a single falling card3, discarding whatever cards
		/// were shown.
		/// </summary>
		public void OnBuildStatsStarted()
		{
			TranslateTransform lastCardTransform;

			RootGrid.Children.Clear();

			CreateShadow().AnimateOpacity(1, animationLength/2, new ExponentialEase {EasingMode=EasingMode.EaseOut}, FillBehavior.HoldEnd,
				null, animationLength/2);

			lastCardTransform = CreateCardTranslateTransform(3);

			AnimateTranslateTransformY(0.0, lastCardTransform, EasingMode.EaseInOut, animationLength, null);
		}

		/// <summary>
		/// The handler detaches itself before running, so one subscription triggers the animation
		/// only once.
		/// </summary>
		private void OnBuildStatsStarted(object sender, EventArgs e)
		{
			LayoutUpdated -= OnBuildStatsStarted;
			OnBuildStatsStarted();
		}

		/// <summary>
		/// Detaches from Loaded first for the same one-shot behaviour.
		/// </summary>
		private void OnBuildStatsStarted(object sender, RoutedEventArgs e)
		{
			Loaded -= OnBuildStatsStarted;
			OnBuildStatsStarted();
		}

		/// <summary>
		/// After OnLightImportStarted, card3 and its shadow become children 3 and 4, and
		/// GetCardImage(2) is card4's shadow; card3 lands and then shifts to (-25,-80).
		/// </summary>
		public void OnBuildStatsAfterNonFirstLightImport()
		{
			TranslateTransform card2Transform;

			card2Transform = CreateCardTranslateTransform(3);

			AnimateTranslateTransformY(0.0, card2Transform, EasingMode.EaseInOut, animationLength,
				() =>
				{
					AnimateTranslateTransformY(-80.0, card2Transform, EasingMode.EaseInOut, animationLength / 2, null);
					AnimateTranslateTransformX(-25.0, card2Transform, EasingMode.EaseInOut, animationLength / 2, null);
				});

			GetCardImage(2).AnimateOpacity(1, animationLength, new ExponentialEase {EasingMode=EasingMode.EaseOut}, FillBehavior.HoldEnd, null, 0);
		}

		#endregion

		#region init

		/// <summary>
		/// Continuing the first-import layout, card4 and its shadow become children 7 and 8, and
		/// GetCardImage(6) is card1's shadow.
		/// </summary>
		private void MoveHandHistoryCard()
		{
			TranslateTransform cardHhTransform;
			cardHhTransform = CreateCardTranslateTransform(4);

			// Show card 6
			GetCardImage(6).AnimateOpacity(1, animationLength, new ExponentialEase {EasingMode=EasingMode.EaseOut}, FillBehavior.HoldEnd, null, 0);

			// Move Card4
			AnimateTranslateTransformY(0.0, cardHhTransform, EasingMode.EaseOut, animationLength, () =>
			{
				AnimateTranslateTransformX(-25.0, cardHhTransform, EasingMode.EaseInOut, animationLength/2, null);
				
				AnimateTranslateTransformY(-80.0, cardHhTransform, EasingMode.EaseInOut, animationLength/2, null);
			});
		}

		/// <summary>
		/// Appends card3 again (children 9 and 10 in the first-import layout) and shows child 8,
		/// card4's shadow, while card3 lands and shifts to (-25,-80).
		/// </summary>
		private void MoveLastCard()
		{
			TranslateTransform t;
			t = CreateCardTranslateTransform(3);

			// Move card 3
			AnimateTranslateTransformY(0.0, t, EasingMode.EaseOut, animationLength, () =>
			{
				AnimateTranslateTransformX(-25.0, t, EasingMode.EaseInOut, animationLength / 2, null);

				AnimateTranslateTransformY(-80.0, t, EasingMode.EaseInOut, animationLength / 2, null);
			});

			// Show card 8
			GetCardImage(8).AnimateOpacity(1, animationLength, new ExponentialEase {EasingMode=EasingMode.EaseOut}, FillBehavior.HoldEnd, null, 0);
		}
		#endregion

		/// <summary>
		/// Card and shadow share one transform, so moving it moves both. Y starts at minus the
		/// height of the Border returned by FindParent, placing the pair that far above rest. Only
		/// the transform is returned; the images are reached later by index.
		/// </summary>
		private TranslateTransform CreateCardTranslateTransform(int index)
		{
			var translateTransform =
				new TranslateTransform(0.0, -this.FindParent<Border>().Height);

			var card = CreateCardImage(index);
			card.RenderTransform = translateTransform;

			var shadow = CreateCardImageShadow(index);
			shadow.RenderTransform = translateTransform;
			shadow.Opacity = 0.0;

			return translateTransform;
		}

		private TranslateTransform GetCardTranslateTransform(int index)
		{
			// An index at or beyond Count yields a new unattached transform, so animating it
			// changes nothing on screen instead of throwing.
			if (RootGrid.Children.Count > index)
			{
				// Expects the child to be an Image whose RenderTransform is a TranslateTransform,
				// as CreateCardImage and CreateCardTranslateTransform set up.
				return RootGrid.Children[index].Cast<Image>().RenderTransform.Cast<TranslateTransform>();
			}
			return new TranslateTransform();
		}

		private Image CreateShadow()
		{
			// Starts invisible so callers can fade it in; the negative left margin shifts it left
			// of centre.
			var shadow = new Image
			{
				Source =
					new BitmapImage(
						new Uri(
							"pack://application:,,,/ZenreVex;component\\Resources\\Icons\\AltaNor\\ImportCards\\shadow_transp.png",
							UriKind.Absolute)),
				Margin = new Thickness(-60, 0.0, 0, 0.0),
				Name = "Shadow",
				Width = 689.0,
				Height = 286.0,
				VerticalAlignment = VerticalAlignment.Bottom,
				HorizontalAlignment = HorizontalAlignment.Center,
				Opacity = 0.0
			};

			RootGrid.Children.Add(shadow);

			return shadow;
		}

		private Image GetCardImage(int index)
		{
			// Unlike GetCardTranslateTransform, there is no bounds check here, so an index past
			// Count throws.
			var image =RootGrid.Children[index].Cast<Image>();

			return image;
		}

		private Image CreateCardImageShadow(int index)
		{
			// Shadows use the "Card{n}_shadow" name and image file, while cards use "card{n}".
			return CreateCardImage(string.Format("Card{0}_shadow", index));
		}

		private Image CreateCardImage(int index)
		{
			return CreateCardImage("card" + index);
		}

		private Image CreateCardImage(string name)
		{
			var card = new Image
			{
				Width = 433.0,
				Height = 344.0,
				VerticalAlignment = VerticalAlignment.Bottom,
				HorizontalAlignment = HorizontalAlignment.Center,
				Margin = new Thickness(0.0, 0.0, 0.0, 50.0)
			};
			// The name is used both as the element Name and to pick the png under the ImportCards
			// resource folder.
			card.Name = name;
			card.Source =
				new BitmapImage(
					new Uri(
						"pack://application:,,,/ZenreVex;component\\Resources\\Icons\\AltaNor\\ImportCards\\" + name +
						".png", UriKind.Absolute));

			// The Z-index equals the child count before adding, so each new image draws above all
			// earlier ones; card3, created first in OnViewLoaded, therefore sits beneath card2 and
			// card1.
			Panel.SetZIndex(card, RootGrid.Children.Count);
			RootGrid.Children.Add(card);

			return card;
		}

	}
}
