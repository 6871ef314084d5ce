/*
 * Drives an exercise shape whose answer areas each carry their own audio clip, played one area
 * after another. The IsPlayingAudio setter is the single switch for playback: it either resumes
 * the paused player or starts the area at currentAudioIndex. The arrow commands and each clip's
 * completion callback move that index and then go back through the setter. The isPausing flag and
 * the index are shared by all of these paths. OnDataLoaded resets that state and fetches missing
 * images, and OnUnUsed pauses playback.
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
    /// <summary>
    /// Plain data holder with public fields, so changing a field raises no property-change
    /// notification.
    /// </summary>
    public class ExerciseAnswerMessageModel
    {
        public int shapeId;
        public int areaId;
        public int clickId;
        public bool ifShowAnswer;
    }

    public class ExerciseShapeVM : ShapeBaseVM
    {
        /// <summary>
        /// Chooses between AudioPlayer.Continue and a fresh PlayAudio when playback turns on; every
        /// switch-off sets it true, and it is cleared before any new clip starts.
        /// </summary>
        bool isPausing = false;

        public ExerciseShapeVM()
        {
            // Hides four of the base class's resize thumbs, at indices 2, 4, 6 and 8.
            this.ThumbVisibilities[2] = Visibility.Collapsed;
            this.ThumbVisibilities[4] = Visibility.Collapsed;
            this.ThumbVisibilities[6] = Visibility.Collapsed;
            this.ThumbVisibilities[8] = Visibility.Collapsed;
        }

        /// <summary>
        /// Audio is shown only when the first area has a URL; later areas are not checked.
        /// </summary>
        public Visibility IfShowAudio
        {
            get
            {
                ExerciseQuestionModel question = (this.Shape.extensionStyle as ExerciseExtStyle).questionInfo;

                // A null or empty area list means there is no clip to play, so the audio controls
                // stay collapsed.
                if (question.area == null || question.area.Count == 0)
                {
                    return Visibility.Collapsed;
                }
                else
                {
                    if (!string.IsNullOrEmpty(question.area[0].audio_url))
                    {
                        return Visibility.Visible;
                    }
                    else
                    {
                        return Visibility.Collapsed;
                    }
                }
            }
        }

        /* 选项区域，答案按钮的列表 */
        public List<ExerciseClickAreaModel> AreaList => (this.Shape.extensionStyle as ExerciseExtStyle).questionInfo.area;

        bool isPlayingAudio = false;

        /* 是否正在播放音频 */
        public bool IsPlayingAudio
        {
            get
            {
                return isPlayingAudio;
            }
            set
            {
                // There is no equality check, so assigning the current value again still runs the
                // play or pause logic below.
                isPlayingAudio = value;
                this.RaisePropertyChanged("IsPlayingAudio");

                // Setting true while paused resumes; otherwise it plays the clip at
                // currentAudioIndex from the start.
                if (value)
                {
                    if (isPausing)
                    {/* 暂停中就继续播放 */
                        AudioPlayer.Continue();
                    }
                    else
                    {
                        this.PlayAudio(currentAudioIndex);
                    }
                }
                else
                {
                    // This runs even when nothing was playing, so the next switch-on calls
                    // Continue rather than starting a clip, unless isPausing is cleared first.
                    isPausing = true;
                    AudioPlayer.Pause();
                }
            }
        }

        bool ifShowingAllAnswer = false;

        /* 是否正在显示全部答案 */
        public bool IfShowingAllAnswer
        {
            get
            {
                return ifShowingAllAnswer;
            }
            set
            {
                ifShowingAllAnswer = value;
                this.RaisePropertyChanged("IfShowingAllAnswer");
            }
        }

        /* 音频右箭头是否可以点击 */
        public bool IfRightAudioEnable
        {
            get
            {
                ExerciseQuestionModel question = (this.Shape.extensionStyle as ExerciseExtStyle).questionInfo;

                // The right arrow is enabled while there is a later area to move to.
                if (question.area != null && question.area.Count > 0 && currentAudioIndex < question.area.Count - 1)
                {
                    return true;　
                }
                else
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Created on first access and then reused, so bindings always get the same command
        /// instance.
        /// </summary>
        private RelayCommand rightAudioCommand;
        /// <summary>
        /// 音频右箭头点击事件
        /// </summary>
        public RelayCommand RightAudioCommand
        {
            get
            {
                if (rightAudioCommand == null)
                {
                    rightAudioCommand = new RelayCommand(RightAudioCommandExcute);
                }

                return rightAudioCommand;
            }
        }

        /// <summary>
        /// Clearing isPausing before setting IsPlayingAudio makes the setter start the next area's
        /// audio rather than resume the current one.
        /// </summary>
        void RightAudioCommandExcute()
        {
            ExerciseQuestionModel question = (this.Shape.extensionStyle as ExerciseExtStyle).questionInfo;

            // The completion callback also reaches this guard, so the index can never step past
            // the last area.
            if (currentAudioIndex < question.area.Count - 1)
            {
                isPausing = false;
                currentAudioIndex += 1;
                this.IsPlayingAudio = true;
            }
        }

        /* 音频左箭头是否可以点击 */
        public bool IfLeftAudioEnable
        {
            get
            {
                ExerciseQuestionModel question = (this.Shape.extensionStyle as ExerciseExtStyle).questionInfo;

                // Enabled on any area after the first; for example, index 2 of 3 areas enables
                // left while right is disabled.
                if (question.area != null && question.area.Count > 0 && currentAudioIndex > 0)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        private RelayCommand leftAudioCommand;
        /// <summary>
        /// 音频始放事件
        /// </summary>
        public RelayCommand LeftAudioCommand
        {
            get
            {
                if (leftAudioCommand == null)
                {
                    leftAudioCommand = new RelayCommand(LeftAudioCommandExcute);
                }

                return leftAudioCommand;
            }
        }

        /// <summary>
        /// Same pattern as the right arrow: isPausing is cleared before the index moves, so the
        /// previous area starts fresh instead of resuming.
        /// </summary>
        void LeftAudioCommandExcute()
        {
            if (currentAudioIndex > 0)
            {
                isPausing = false;
                currentAudioIndex -= 1;
                this.IsPlayingAudio = true;
            }
        }

        /// <summary>
        /// Position in the area list of the clip being played or about to play; only PlayAudio, the
        /// arrows and the reset paths change it.
        /// </summary>
        int currentAudioIndex = 0;

        /// <summary>
        /// Indices outside the area list are ignored, so nothing plays and no flags change.
        /// </summary>
        void PlayAudio(int index)
        {
            ExerciseExtStyle extStyle = this.Shape.extensionStyle as ExerciseExtStyle;

            ExerciseQuestionModel model = extStyle.questionInfo;

            if (model.area != null && model.area.Count > 0 && index >= 0 && index < model.area.Count)
            {
                // The index is updated before the arrow states are re-raised, so bindings re-read
                // the enable getters against the new position.
                currentAudioIndex = index;
                this.RaisePropertyChanged("IfLeftAudioEnable");
                this.RaisePropertyChanged("IfRightAudioEnable");

                // The cast drops any fractional part of the configured pause before it is passed
                // to the player.
                int space = (int)extStyle.Space;

                // The last area plays without a trailing pause.
                if (index == (model.area.Count - 1))
                {
                    space = 0;
                }

                // Each area has its own audio file, played Times times with the pause between
                // repeats; its completion advances to the next area or rewinds and stops after the
                // last.
                AudioPlayer.Play(model.area[currentAudioIndex].audio_url, extStyle.Times, space, () =>
                {
                    // Reads currentAudioIndex when the clip finishes rather than the index passed
                    // in, so the check follows wherever the index is at that moment.
                    if (currentAudioIndex == (model.area.Count - 1))
                    {
                        currentAudioIndex = 0;
                        this.RaisePropertyChanged("IfLeftAudioEnable");
                        this.RaisePropertyChanged("IfRightAudioEnable");
                        // The setter marks isPausing true and pauses the player, so the flag is
                        // cleared on the next line to make the next play start at area 0.
                        this.IsPlayingAudio = false;
                        isPausing = false;
                    }
                    else
                    {
                        // Advances the index and plays the next area through the IsPlayingAudio
                        // setter, which chains the areas until the last one finishes.
                        this.RightAudioCommandExcute();
                    }
                });
            }
        }

        /// <summary>
        /// 当数据加载完成后
        /// </summary>
        public override void OnDataLoaded()
        {
            base.OnDataLoaded();
            // Setting false sets isPausing true through the setter, so the flag must be cleared
            // afterwards or the first play would call Continue instead of starting area 0.
            IsPlayingAudio = false;
            IfShowingAllAnswer = false;
            isPausing = false;
            currentAudioIndex = 0;
            // Re-raised because the loaded data may have replaced the question, and these getters
            // read straight from it.
            this.RaisePropertyChanged("AreaList");
            this.RaisePropertyChanged("IfShowAudio");
            this.RaisePropertyChanged("IfRightAudioEnable");
            this.RaisePropertyChanged("IfLeftAudioEnable");
            ExerciseQuestionModel question = (this.Shape.extensionStyle as ExerciseExtStyle).questionInfo;/* 主题图片 */
            // A missing title or content image is downloaded in the background; on success the
            // callback stores the new local name and notifies so bound images refresh.
            if (!FileManager.IsFileExist(FileManager.GetPresentationPath(question.title_image_local_path)))
            {
                HttpDownloadHelper.DownloadFileToPresentation(question.title_image_url, (titleImageName, ifTitleDownSuccess) =>
                {
                    if (ifTitleDownSuccess)
                    {
                        question.title_image_local_path = titleImageName;
                        question.RaisePropertyChanged("title_image_local_path");
                    }
                }, null, "", false, "");
            }
            // Checked separately from the title image, so one download can run, both can, or
            // neither.
            if (!FileManager.IsFileExist(FileManager.GetPresentationPath(question.content_image_local_path)))
            {
                HttpDownloadHelper.DownloadFileToPresentation(question.content_image_url, (contentImageName, ifContentDownSuccess) =>
                {
                    if (ifContentDownSuccess)
                    {
                        question.content_image_local_path = contentImageName;
                        question.RaisePropertyChanged("content_image_local_path");
                    }
                }, null, "", false, "");
            }
        }

        /// <summary>
        /// 当不被使用后
        /// </summary>
        public override void OnUnUsed()
        {
            // Unlike OnDataLoaded, this keeps the index and leaves isPausing true, so switching
            // playback back on resumes the paused clip.
            base.OnUnUsed();
            this.IsPlayingAudio = false;
            this.IfShowingAllAnswer = false;
        }
    }
}
