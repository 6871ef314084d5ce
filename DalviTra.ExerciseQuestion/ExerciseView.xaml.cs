/*
 * Shows an exercise's title image above its content image, with a mask over each option area of
 * the content. Setting Question rebuilds one mask per area through the AnswerMask helper, and the
 * masks are laid out again whenever the canvas resizes. ShowAnswer uncovers or covers masks by
 * area name.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace DalviTra
{
    /// <summary>
    /// 练习：标题图在上，内容图在下；内容图上每个选项区域盖一块遮罩，显示答案即去掉遮罩
    /// </summary>
    public partial class ExerciseView : UserControl
    {
        /// <summary>
        /// As in ExerciseQView, the rebuild runs only when a different Question is assigned.
        /// </summary>
        public static readonly DependencyProperty QuestionProperty = DependencyProperty.Register(nameof(Question), typeof(ExerciseQuestionModel), typeof(ExerciseView),
            new PropertyMetadata(null, (d, e) => ((ExerciseView)d).ResetAreas()));

        public static readonly DependencyProperty TitleSourceProperty = DependencyProperty.Register(nameof(TitleSource), typeof(ImageSource), typeof(ExerciseView),
            new PropertyMetadata(null, (d, e) => ((ExerciseView)d).titleImage.Source = (ImageSource)e.NewValue));

        public static readonly DependencyProperty ContentSourceProperty = DependencyProperty.Register(nameof(ContentSource), typeof(ImageSource), typeof(ExerciseView),
            new PropertyMetadata(null, (d, e) => ((ExerciseView)d).contentImage.Source = (ImageSource)e.NewValue));

        private readonly List<AnswerMask> masks = new List<AnswerMask>();

        public ExerciseView()
        {
            InitializeComponent();
        }

        public ExerciseQuestionModel Question
        {
            get => (ExerciseQuestionModel)GetValue(QuestionProperty);
            set => SetValue(QuestionProperty, value);
        }

        public ImageSource TitleSource
        {
            get => (ImageSource)GetValue(TitleSourceProperty);
            set => SetValue(TitleSourceProperty, value);
        }

        public ImageSource ContentSource
        {
            get => (ImageSource)GetValue(ContentSourceProperty);
            set => SetValue(ContentSourceProperty, value);
        }

        /// <summary>
        /// 显示或隐藏选项区域 areaTag 的答案
        /// </summary>
        public void ShowAnswer(string areaTag, bool show)
        {
            // areaTag is compared with each area's name; true uncovers the answer and false covers
            // it again.
            AnswerMask.Show(masks, areaTag, show);
        }

        private void ResetAreas()
        {
            masks.Clear();
            // Clears every child of areaCanvas, then refills it with one Border per area through
            // the AnswerMask constructor.
            areaCanvas.Children.Clear();
            if (Question?.area == null) return;
            foreach (var area in Question.area)
            {
                masks.Add(new AnswerMask(areaCanvas, area.name, area.left, area.top, area.right, area.bottom));
            }
            // The canvas may still have zero size here; AreaCanvas_SizeChanged repeats the layout
            // once it is measured.
            AnswerMask.Layout(masks, areaCanvas);
        }

        private void AreaCanvas_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            AnswerMask.Layout(masks, areaCanvas);
        }
    }
}
