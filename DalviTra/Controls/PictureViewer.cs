/*
 * Shows one image chosen by the SelectedImage URL and steps through ImageList by finding that URL
 * in the list. SelectedImage binds two-way by default, so paging writes the new URL back to
 * whatever it is bound to.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;

namespace DalviTra
{
    /// <summary>
    /// 课件预览图: 显示 SelectedImage, 可在 ImageList 中前后翻页
    /// </summary>
    public class PictureViewer : UserControl
    {
        public static readonly DependencyProperty ImageListProperty = DependencyProperty.Register("ImageList", typeof(IList<ImageModel>), typeof(PictureViewer));

        public static readonly DependencyProperty SelectedImageProperty = DependencyProperty.Register("SelectedImage", typeof(string), typeof(PictureViewer),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public IList<ImageModel> ImageList
        {
            get { return (IList<ImageModel>)GetValue(ImageListProperty); }
            set { SetValue(ImageListProperty, value); }
        }

        public string SelectedImage
        {
            get { return (string)GetValue(SelectedImageProperty); }
            set { SetValue(SelectedImageProperty, value); }
        }

        public PictureViewer()
        {
            var image = new Image { Stretch = Stretch.Uniform };
            // Bound to this control, so any change to SelectedImage swaps the displayed image.
            image.SetBinding(Image.SourceProperty, new Binding("SelectedImage") { Source = this, TargetNullValue = null });
            Content = image;
        }

        public void ToPreviousPage()
        {
            Turn(-1);
        }

        public void ToNextPage()
        {
            Turn(1);
        }

        private void Turn(int step)
        {
            if (ImageList == null || ImageList.Count == 0)
                return;
            // FindIndex returns -1 when SelectedImage is not in the list, so next goes to index 0
            // and previous to -2, which is clamped to 0; with duplicate URLs the first match is
            // used.
            int index = ImageList.ToList().FindIndex(m => m.image_url == SelectedImage) + step;
            // Clamping stops at the ends: with 5 images and index 4 selected, next gives 5, which
            // is clamped back to 4, so the image stays.
            SelectedImage = ImageList[Math.Max(0, Math.Min(ImageList.Count - 1, index))].image_url;
        }
    }
}
