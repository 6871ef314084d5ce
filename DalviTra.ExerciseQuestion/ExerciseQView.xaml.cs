/*
 * Shows a question image with a canvas of masks over its answer areas. Setting Question rebuilds
 * the masks from the areas of every sub question. Each mask keeps fractional bounds, and
 * AnswerMask.Layout turns them into pixels from the canvas's current size, again on every canvas
 * resize. ShowAreaAnswer hides or shows all masks whose name equals a sub question's name,
 * uncovering or covering the answer beneath them.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace DalviTra
{
    /// <summary>
    /// 题图和它的答案区域：每个区域上盖一块遮罩，显示答案即去掉遮罩
    /// </summary>
    public partial class ExerciseQView : UserControl
    {
        /// <summary>
        /// The change callback runs only when the value changes, so assigning the same
        /// ExerciseQModel again, or editing its sub_questions in place, does not rebuild the masks.
        /// </summary>
        public static readonly DependencyProperty QuestionProperty = DependencyProperty.Register(nameof(Question), typeof(ExerciseQModel), typeof(ExerciseQView),
            new PropertyMetadata(null, (d, e) => ((ExerciseQView)d).ResetAreas()));

        /// <summary>
        /// Pushes the new image straight into the image element; the masks are left as they are.
        /// </summary>
        public static readonly DependencyProperty SourceProperty = DependencyProperty.Register(nameof(Source), typeof(ImageSource), typeof(ExerciseQView),
            new PropertyMetadata(null, (d, e) => ((ExerciseQView)d).image.Source = (ImageSource)e.NewValue));

        /// <summary>
        /// Kept alongside areaCanvas.Children; ResetAreas clears both together so the list and the
        /// canvas stay in step.
        /// </summary>
        private readonly List<AnswerMask> masks = new List<AnswerMask>();

        public ExerciseQView()
        {
            InitializeComponent();
        }

        public ExerciseQModel Question
        {
            get => (ExerciseQModel)GetValue(QuestionProperty);
            set => SetValue(QuestionProperty, value);
        }

        public ImageSource Source
        {
            get => (ImageSource)GetValue(SourceProperty);
            set => SetValue(SourceProperty, value);
        }

        /// <summary>
        /// 显示或隐藏子题 subQuestionName 的答案
        /// </summary>
        public void ShowAreaAnswer(string subQuestionName, bool show)
        {
            // show true collapses the matching masks and uncovers the answer; false makes them
            // visible again.
            AnswerMask.Show(masks, subQuestionName, show);
        }

        private void ResetAreas()
        {
            masks.Clear();
            // Removes every canvas child, not only masks, so anything else placed on areaCanvas is
            // lost on each reset.
            areaCanvas.Children.Clear();
            if (Question?.sub_questions == null) return;
            foreach (var subq in Question.sub_questions)
            {
                // A sub question without areas adds no masks but does not stop the loop.
                if (subq.question_areas == null) continue;
                foreach (var area in subq.question_areas)
                {
                    // All areas of one sub question share its name, so toggling that name covers
                    // or uncovers them together.
                    masks.Add(new AnswerMask(areaCanvas, subq.name, area.left, area.top, area.right, area.bottom));
                }
            }
            // Before the canvas is measured, ActualWidth and ActualHeight are 0, so the masks
            // start at zero size until AreaCanvas_SizeChanged lays them out again.
            AnswerMask.Layout(masks, areaCanvas);
        }

        private void AreaCanvas_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            AnswerMask.Layout(masks, areaCanvas);
        }
    }

    /// <summary>
    /// 盖在答案上的遮罩，位置为相对图片的比例
    /// </summary>
    internal class AnswerMask
    {
        /// <summary>
        /// The mask's Border, which the constructor has already added to the canvas.
        /// </summary>
        private readonly Border border;
        private readonly float left, top, right, bottom;

        public AnswerMask(Canvas canvas, string name, float left, float top, float right, float bottom)
        {
            this.left = left;
            this.top = top;
            this.right = right;
            this.bottom = bottom;
            Name = name;
            border = new Border
            {
                Background = new SolidColorBrush(Color.FromRgb(0xF4, 0xF5, 0xF9)),
                BorderBrush = new SolidColorBrush(Color.FromRgb(0x13, 0xC2, 0xC2)),
                BorderThickness = new Thickness(1)
            };
            canvas.Children.Add(border);
        }

        public string Name { get; }

        public static void Layout(List<AnswerMask> masks, Canvas canvas)
        {
            foreach (var mask in masks)
            {
                // Left 0.1 and right 0.4 on an 800-wide canvas give x 80 and width 240; top and
                // bottom scale the same way by the height.
                Canvas.SetLeft(mask.border, mask.left * canvas.ActualWidth);
                Canvas.SetTop(mask.border, mask.top * canvas.ActualHeight);
                mask.border.Width = (mask.right - mask.left) * canvas.ActualWidth;
                mask.border.Height = (mask.bottom - mask.top) * canvas.ActualHeight;
            }
        }

        public static void Show(List<AnswerMask> masks, string name, bool show)
        {
            foreach (var mask in masks)
            {
                if (mask.Name == name)
                {
                    // Matching is by exact name, so the masks of every area with that name change
                    // together; a name that matches nothing changes nothing.
                    mask.border.Visibility = show ? Visibility.Collapsed : Visibility.Visible;
                }
            }
        }
    }
}
