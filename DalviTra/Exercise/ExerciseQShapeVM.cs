/*
 * Backs an exercise-question shape whose question data, repeat count, gap and pen flag are all
 * kept in the shape's ExerciseQExtStyle. IntVal is a value-equal wrapper for the repeat-count
 * choices. Playback runs through IsPlayingAudio: true resumes a paused clip or starts the segment
 * at currentAudioIndex, and false pauses. In multi-audio questions each sub-question is a time
 * slice of one audio file. The left and right commands move the index, and each slice's completion
 * callback advances to the next slice until the last one, then resets. OnDataLoaded and OnUnUsed
 * reset the playback and answer state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Serialization;
using GalaSoft.MvvmLight.Command;
using Microsoft.Win32;
using Point = System.Windows.Point;

namespace DalviTra
{
    public class IntVal
    {
        public IntVal()
        {

        }

        public IntVal(int val)
        {

            Value = val;
        }

        public int Value { get; set; }

        public override string ToString()
        {
            // The display text is the number followed by a unit suffix.
            return $"{Value}次";
        }

        /// <summary>
        /// Value equality lets the fresh IntVal built by the Times getter match the equal entry in
        /// TimesList. GetHashCode returns Value to stay consistent with this.
        /// </summary>
        public override bool Equals(object obj)
        {
            return obj is IntVal other && other.Value == Value;
        }

        public override int GetHashCode()
        {
            return Value;
        }
    }

    public class ExerciseQShapeVM : ShapeBaseVM
    {
        private bool isPausing;
        private int currentAudioIndex;
        private bool _isPlayingAudio;
        private bool _ifShowingAllAnswer;
        private bool _ifUsePen = true;
        /// <summary>
        /// The repeat counts offered are 1, 2 and 3.
        /// </summary>
        private List<IntVal> _timesList = new List<IntVal>()
        {new IntVal(1), new IntVal(2), new IntVal(3)};

        public ExerciseQShapeVM()
        {
            ThumbVisibilities[2] = Visibility.Collapsed;
            ThumbVisibilities[4] = Visibility.Collapsed;
            ThumbVisibilities[6] = Visibility.Collapsed;
            ThumbVisibilities[8] = Visibility.Collapsed;
        }

        /// <summary>
        /// This is a direct cast, so another style type throws, while a null style yields null.
        /// QuestionModel guards with ?. on it.
        /// </summary>
        private ExerciseQExtStyle ExtStyle => (ExerciseQExtStyle)Shape.extensionStyle;

        public Visibility IfShowAudio
        {
            get
            {
                if (!string.IsNullOrEmpty(QuestionModel.audio_local_path))
                {
                    return Visibility.Visible;
                }

                return Visibility.Collapsed;
            }
        }

        public bool IfRightAudioEnable
        {
            get
            {
                // True only while a later sub-question exists. With 3 sub-questions, index 0 or 1
                // enables it and index 2 does not.
                if (QuestionModel.sub_questions != null && QuestionModel.sub_questions.Count > 0 &&
                    currentAudioIndex < QuestionModel.sub_questions.Count - 1 && QuestionModel.IsMultiAudio)
                {
                    return true;
                }

                return false;
            }
        }

        public ExerciseQModel QuestionModel
        {
            get => ExtStyle?.questionInfo;
            set
            {
                if (ExtStyle != null)
                {
                    ExtStyle.questionInfo = value;
                }
                RaisePropertyChanged(nameof(QuestionModel));
            }
        }

        public bool IsPlayingAudio
        {
            get { return _isPlayingAudio; }
            set
            {
                // The change handler runs on every assignment, even when Set finds no change, so
                // assigning true again triggers play or resume again.
                Set(ref _isPlayingAudio, value);
                this.IsPlayingAudioChange(value);
            }
        }

        private void IsPlayingAudioChange(bool value)
        {
            if (value)
            {
                if (isPausing)
                {
                    AudioPlayer.Continue();
                }
                else
                {
                    PlayAudio(currentAudioIndex);
                }
            }
            else
            {
                // Records the pause so that the next true resumes at the paused position instead
                // of restarting the segment.
                isPausing = true;
                AudioPlayer.Pause();
            }
        }

        public bool IfShowingAllAnswer
        {
            get { return _ifShowingAllAnswer; }
            set
            {
                Set(ref _ifShowingAllAnswer, value);
            }
        }

        public bool IfUsePen
        {
            get { return _ifUsePen; }
            set
            {
                Set(ref _ifUsePen, value);
                ExtStyle.IfUsePen = value;
            }
        }

        public IntVal Times
        {
            get => new IntVal(ExtStyle.Times);
            set
            {
                ExtStyle.Times = value.Value;
                RaisePropertyChanged(nameof(Times));
            }
        }

        public List<IntVal> TimesList
        {
            get { return _timesList; }
            set
            {
                Set(ref _timesList, value);
            }
        }

        private RelayCommand _rightAudioCommand;
        public RelayCommand RightAudioCommand
        {
            get { return _rightAudioCommand ?? (_rightAudioCommand = new RelayCommand(RightAudioCommandExcute)); }
        }

        private void RightAudioCommandExcute()
        {
            if (currentAudioIndex < QuestionModel.sub_questions.Count - 1)
            {
                // Clearing isPausing makes IsPlayingAudio start the new segment rather than resume
                // the old one.
                isPausing = false;
                currentAudioIndex += 1;
                IsPlayingAudio = true;
            }
        }

        public bool IfLeftAudioEnable
        {
            get
            {
                if (QuestionModel.sub_questions != null && QuestionModel.sub_questions.Count > 0 &&
                    currentAudioIndex > 0 && QuestionModel.IsMultiAudio)
                {
                    return true;
                }

                return false;
            }
        }

        private RelayCommand _leftAudioCommand;

        //音频始放事件
        public RelayCommand LeftAudioCommand
        {
            get { return _leftAudioCommand ?? (_leftAudioCommand = new RelayCommand(LeftAudioCommandExcute)); }
        }

        private void LeftAudioCommandExcute()
        {
            if (currentAudioIndex > 0)
            {
                isPausing = false;
                currentAudioIndex -= 1;
                IsPlayingAudio = true;
            }
        }

        private void PlayAudio(int index)
        {
            // A multi-audio question needs an index inside sub_questions. A single-audio question
            // always plays, with start and end left at 0 and no gap.
            if ((QuestionModel.sub_questions != null && QuestionModel.sub_questions.Count > 0 &&
                 index >= 0 && index < QuestionModel.sub_questions.Count) || !QuestionModel.IsMultiAudio)
            {
                //播放音频
                int space = 0;
                int startTime = 0;
                int endTime = 0;
                if (QuestionModel.IsMultiAudio)
                {
                    currentAudioIndex = index;
                    RaisePropertyChanged(nameof(IfLeftAudioEnable));
                    RaisePropertyChanged(nameof(IfRightAudioEnable));

                    // The configured gap follows every segment except the last.
                    if (currentAudioIndex != QuestionModel.sub_questions.Count - 1)
                    {
                        space = (int)ExtStyle.Space;
                    }

                    // Segment bounds are scaled by 1000, so a begin of 3 and an end of 7 become
                    // 3000 and 7000.
                    startTime = QuestionModel.sub_questions[currentAudioIndex].audio_begin * 1000;
                    endTime = QuestionModel.sub_questions[currentAudioIndex].audio_end * 1000;
                }

                Play(QuestionModel.audio_local_path, ExtStyle.Times, space, startTime, endTime, () =>
                {
                    if (QuestionModel != null)
                    {
                        // After the last segment, or after a single clip, playback resets to index
                        // 0. Otherwise it chains: with 3 segments, finishing 0 plays 1, finishing
                        // 1 plays 2, and finishing 2 stops.
                        if (!QuestionModel.IsMultiAudio || currentAudioIndex == QuestionModel.sub_questions.Count - 1)
                        {
                            currentAudioIndex = 0;
                            RaisePropertyChanged(nameof(IfLeftAudioEnable));
                            RaisePropertyChanged(nameof(IfRightAudioEnable));
                            IsPlayingAudio = false;
                            // This must follow the IsPlayingAudio assignment, whose pause path
                            // sets isPausing to true. Left true, it would make the next play
                            // resume instead of starting from segment 0.
                            isPausing = false;
                        }
                        else
                        {
                            RightAudioCommandExcute();
                        }
                    }
                });
            }
        }

        private static void Play(string audioName, int times, float space, int startTime, int endTime, Action finish)
        {
            // isCut is always true here, and the int gap is widened to float.
            AudioPlayer.Play(audioName, times, space, finish, startTime: startTime, endTime: endTime, isCut: true);
        }

        public override void OnDataLoaded()
        {
            base.OnDataLoaded();
            // Same order as the completion callback: setting IsPlayingAudio to false sets
            // isPausing, so isPausing is cleared afterwards.
            IsPlayingAudio = false;
            IfShowingAllAnswer = false;
            isPausing = false;
            currentAudioIndex = 0;
            // Copies the stored pen setting into the bound field. The setter writes the same value
            // back to the style.
            IfUsePen = ExtStyle.IfUsePen;
            RaisePropertyChanged(nameof(QuestionModel));
            RaisePropertyChanged(nameof(IfShowAudio));
            RaisePropertyChanged(nameof(IfRightAudioEnable));
            RaisePropertyChanged(nameof(IfLeftAudioEnable));
        }

        public override void OnUnUsed()
        {
            base.OnUnUsed();
            // Pauses any playing audio. The index and pause flag are reset by the next
            // OnDataLoaded.
            IsPlayingAudio = false;
            IfShowingAllAnswer = false;
        }
    }
}
