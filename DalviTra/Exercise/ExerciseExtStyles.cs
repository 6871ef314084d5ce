/*
 * Two cloneable extension styles for exercise shapes that hold a play count, sentence spacing and
 * question data; the question variant also carries a pen flag.
 */
using System;

namespace DalviTra
{
    /// <summary>
    /// 练习元素的样式：播放次数、句间停顿和题目
    /// </summary>
    public class ExerciseExtStyle : ICloneable
    {
        public int Times { get; set; } = 1;
        public SentenceSpace Space { get; set; }
        public ExerciseQuestionModel questionInfo { get; set; }

        public object Clone()
        {
            // MemberwiseClone is shallow, so any reference-type members are shared with the
            // original rather than duplicated.
            return MemberwiseClone();
        }
    }

    /// <summary>
    /// 习题元素的样式：播放次数、句间停顿、是否用画笔和题目
    /// </summary>
    public class ExerciseQExtStyle : ICloneable
    {
        public int Times { get; set; } = 1;
        public SentenceSpace Space { get; set; }
        public bool IfUsePen { get; set; } = true;
        public ExerciseQModel questionInfo { get; set; }

        public object Clone()
        {
            return MemberwiseClone();
        }
    }
}
