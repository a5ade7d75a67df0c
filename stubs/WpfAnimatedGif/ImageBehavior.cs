// Stand-in for WpfAnimatedGif ImageBehavior: the attached AnimatedSource and RepeatBehavior of an Image. A GIF
// source is decoded into its frames, each laid over the ones before at its place, and the Image's Source is
// animated through them at the GIF's frame delays; any other source is shown as it is.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;

namespace WpfAnimatedGif
{
    /// <summary>
    /// Each change of either attached property on an Image stops the running Source animation and
    /// shows the source. A GIF of two or more frames then gets one key frame per composed picture,
    /// each held for its delay in hundredths of a second.
    /// </summary>
    public static class ImageBehavior
    {
        public static readonly DependencyProperty AnimatedSourceProperty = DependencyProperty.RegisterAttached(
            "AnimatedSource", typeof(ImageSource), typeof(ImageBehavior), new PropertyMetadata(null, OnChanged));

        public static readonly DependencyProperty RepeatBehaviorProperty = DependencyProperty.RegisterAttached(
            "RepeatBehavior", typeof(RepeatBehavior), typeof(ImageBehavior), new PropertyMetadata(RepeatBehavior.Forever, OnChanged));

        public static ImageSource GetAnimatedSource(Image image)
        {
            return (ImageSource)image.GetValue(AnimatedSourceProperty);
        }

        public static void SetAnimatedSource(Image image, ImageSource value)
        {
            image.SetValue(AnimatedSourceProperty, value);
        }

        public static RepeatBehavior GetRepeatBehavior(Image image)
        {
            return (RepeatBehavior)image.GetValue(RepeatBehaviorProperty);
        }

        public static void SetRepeatBehavior(Image image, RepeatBehavior value)
        {
            image.SetValue(RepeatBehaviorProperty, value);
        }

        private static void OnChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (!(d is Image image)) return;
            if (e.Property == RepeatBehaviorProperty && GetAnimatedSource(image) == null) return;

            image.BeginAnimation(Image.SourceProperty, null);
            var source = GetAnimatedSource(image);
            image.Source = source;

            var decoder = Decode(source);
            if (decoder == null || decoder.Frames.Count < 2) return;

            var animation = new ObjectAnimationUsingKeyFrames { RepeatBehavior = GetRepeatBehavior(image) };
            var time = TimeSpan.Zero;
            BitmapSource previous = null;
            foreach (var frame in decoder.Frames)
            {
                // Each frame is drawn over the earlier picture, so the GIF disposal method, which
                // WpfAnimatedGif honours, is ignored here.
                previous = Compose(previous, frame, decoder.Frames[0]);
                animation.KeyFrames.Add(new DiscreteObjectKeyFrame(previous, KeyTime.FromTimeSpan(time)));
                time += TimeSpan.FromMilliseconds(10 * Query(frame, "/grctlext/Delay", 10));
            }
            animation.Duration = time;
            image.BeginAnimation(Image.SourceProperty, animation);
        }

        private static GifBitmapDecoder Decode(ImageSource source)
        {
            if (!(source is BitmapImage bitmap) || bitmap.UriSource == null) return null;

            var uri = bitmap.UriSource;
            if (!uri.IsAbsoluteUri) uri = new Uri(bitmap.BaseUri ?? new Uri("pack://application:,,,/"), uri);
            return BitmapDecoder.Create(uri, BitmapCreateOptions.PreservePixelFormat, BitmapCacheOption.OnLoad) as GifBitmapDecoder;
        }

        // The whole picture after this frame: the frame drawn at its offset over the picture before it.
        private static BitmapSource Compose(BitmapSource previous, BitmapFrame frame, BitmapFrame first)
        {
            var visual = new DrawingVisual();
            using (var context = visual.RenderOpen())
            {
                if (previous != null) context.DrawImage(previous, new Rect(0, 0, first.PixelWidth, first.PixelHeight));
                context.DrawImage(frame, new Rect(Query(frame, "/imgdesc/Left", 0), Query(frame, "/imgdesc/Top", 0),
                    frame.PixelWidth, frame.PixelHeight));
            }
            var picture = new RenderTargetBitmap(first.PixelWidth, first.PixelHeight, 96, 96, PixelFormats.Pbgra32);
            picture.Render(visual);
            picture.Freeze();
            return picture;
        }

        private static int Query(BitmapFrame frame, string query, int missing)
        {
            var value = (frame.Metadata as BitmapMetadata)?.GetQuery(query);
            return value == null ? missing : Convert.ToInt32(value);
        }
    }
}
