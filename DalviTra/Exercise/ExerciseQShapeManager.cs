/*
 * Exported to MEF under the contract name IShapeManager, this handler serves exercise-question
 * shapes. It supplies their view model, view and "function" attribute editor, maps two named
 * solutions to dialog view models and views, and lists the local image and audio files a shape
 * uses. The static ExerciseQShape builds such a shape from a question model. It deep-copies the
 * model, sizes it from its absolute locations, sets each sub-question area's edges from its
 * relative coordinates, drops areas with if_ai equal to 1 and numbers the sub-questions. It then
 * downloads the image and, when present, the audio, and calls finish from those download
 * callbacks.
 */
using fastJSON;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Windows.Controls;

namespace DalviTra
{
    [Export("IShapeManager", typeof(IShapeManager))]
    public class ExerciseQShapeManager : IShapeManager, IShapeAttribute, IShapeSolution
    {
        public ShapeType ShapeType
        {
            get
            {
                return ShapeType.ExerciseQuestion;
            }
        }

        /// <summary>
        /// Lists only the downloaded local paths, never image_url or audio_url. The result is empty
        /// when extensionStyle or questionInfo is null. A non-null extensionStyle of another type
        /// makes the cast throw InvalidCastException.
        /// </summary>
        public List<string> GetUsedResources(Shape shape)
        {
            List<string> resources = new List<string>();
            if (shape.extensionStyle != null)
            {
                ExerciseQModel sourceModel = ((ExerciseQExtStyle)shape.extensionStyle).questionInfo;
                if (sourceModel != null)
                {
                    if (!String.IsNullOrEmpty(sourceModel.image_local_path))
                    {
                        resources.Add(sourceModel.image_local_path);
                    }
                    if (!String.IsNullOrEmpty(sourceModel.audio_local_path))
                    {
                        resources.Add(sourceModel.audio_local_path);
                    }
                }
            }

            return resources;
        }

        public IShapeBaseVM CreateShapeVM()
        {
            return new ExerciseQShapeVM();
        }

        public UserControl CreateShapeView()
        {
            return new ExerciseQShapeView();
        }

        /// <summary>
        /// Only the "function" attribute type has an editor, and each call creates a new one. Any
        /// other value, including null, returns null.
        /// </summary>
        public UserControl CreateAttributeView(string attributeType)
        {
            if (attributeType == "function")
            {
                return new ExerciseEditorView();
            }
            return null;
        }

        /// <summary>
        /// The name must match one of two fixed strings exactly. The returned view models are the
        /// shared Instance objects, which the dialog views also bind to.
        /// </summary>
        public ISolutionVM GetSolutionVM(string name)
        {
            if (name == "教辅听力")
            {
                return ExerciseQuestionListenDialogVM.Instance;
            }
            if (name == "作业讲评")
            {
                return ExerciseQuestionCommentDialogVM.Instance;
            }
            return null;
        }

        /// <summary>
        /// Uses the same two names as GetSolutionVM, but creates a new view on every call. An
        /// unknown name gives null.
        /// </summary>
        public UserControl GetSolutionView(string name)
        {
            if (name == "教辅听力")
            {
                return new ExerciseQuestionListenDialogView();
            }
            if (name == "作业讲评")
            {
                return new ExerciseQuestionCommentDialogView();
            }
            return null;
        }

        /// <summary>
        /// The type argument is ignored, so every request opens the same exercise editor.
        /// </summary>
        public void ShowAttribute(string type = null)
        {
            EditorInstance<ExerciseEditorVM>.Instance.Show();
        }

        /// <summary>
        /// finish receives null when absolute_location holds no rectangles or the image download
        /// fails; otherwise it receives the built shape. progress reports (0,2), then (1,2) after
        /// the image, then (2,2) after the audio. Without an audio URL, the last report is (1,2).
        /// </summary>
        public static void ExerciseQShape(ExerciseQModel model, Action<Shape> finish = null, Action<int, int> progress = null)
        {
            // Everything below writes to the model (sizes, area edges, names, local paths), and
            // the deep copy keeps those writes out of the caller's object.
            model = JSON.DeepCopy<ExerciseQModel>(model);

            // absolute_location holds one rectangle per page. Width comes from the first
            // rectangle, and height is the sum over all of them. Example: rectangles x 100..700, y
            // 50..350 and y 0..200 give width 600 and height 300 + 200 = 500.
            List<QLocationModel> locations = JSON.ToObject<List<QLocationModel>>(model.absolute_location);
            if (locations.Count > 0)
            {
                model.width = Math.Abs(locations[0].x2 - locations[0].x1);
                model.height = 0;
                foreach (var location in locations)
                {
                    model.height += Math.Abs(location.y2 - location.y1);
                }
            }
            else
            {
                // Ends here with no shape and no progress report.
                finish?.Invoke(null);
                return;
            }

            if (model.sub_questions != null)
            {
                foreach (var subq in model.sub_questions)
                {
                    if (subq.question_areas != null)
                    {
                        // Areas are collected first and removed after the loop, because removing
                        // from question_areas while enumerating it would throw.
                        List<ExerciseQClickModel> remove = new List<ExerciseQClickModel>();
                        foreach (var area in subq.question_areas)
                        {
                            if (area.if_ai == 1)
                            {
                                //ai自动批改
                                remove.Add(area);
                                continue;
                            }

                            //绝对坐标
                            QLocationModel absolute = JSON.ToObject<QLocationModel>(area.absolute_location);
                            //相对坐标
                            QLocationModel relative = JSON.ToObject<QlocationModelDouble>(area.relative_location).GetQLocationModel();
                            // Uses only the first location whose page_id matches the area's page.
                            // Relative corners are reordered to follow the absolute ones. Example:
                            // absolute x1 = 500 and x2 = 200 give left = relative.x2 and right =
                            // relative.x1. With no matching page, the four edges keep their
                            // previous values.
                            foreach (var location in locations)
                            {
                                if (location.page_id == absolute.page_id)
                                {
                                    if (absolute.x1 < absolute.x2)
                                    {
                                        area.left = relative.x1;
                                        area.right = relative.x2;
                                    }
                                    else
                                    {
                                        area.left = relative.x2;
                                        area.right = relative.x1;
                                    }
                                    if (absolute.y1 < absolute.y2)
                                    {
                                        area.top = relative.y1;
                                        area.bottom = relative.y2;
                                    }
                                    else
                                    {
                                        area.top = relative.y2;
                                        area.bottom = relative.y1;
                                    }
                                    break;
                                }
                            }

                            //连线点
                            if (!String.IsNullOrEmpty(area.connection_point_location))
                            {
                                QLocationModel connectionPoint = JSON.ToObject<QLocationModel>(area.connection_point_location);
                                area.point_x = connectionPoint.x1;
                                area.point_y = connectionPoint.y1;
                            }
                        }

                        foreach (var area in remove)
                        {
                            subq.question_areas.Remove(area);
                        }
                    }
                }
            }

            // The shape is created only after the locations have been checked, so the early exit
            // above builds nothing.
            Shape shape = Shape.BlankShape(ShapeType.ExerciseQuestion);
            ExerciseQExtStyle extStyle = new ExerciseQExtStyle();
            extStyle.questionInfo = model;
            shape.extensionStyle = extStyle;

            //元素名称
            if (model.sub_questions == null)
            {
                model.sub_questions = new List<ExerciseSubQModel>();
            }
            // Names become 1-based positions and overwrite any existing name, unlike
            // ExerciseShape, which fills only empty ones.
            foreach (var item in model.sub_questions)
            {
                item.name = (model.sub_questions.IndexOf(item) + 1).ToString();
            }

            progress?.Invoke(0, 2);
            // A failed image download ends the build with finish(null), and the shape is dropped.
            HttpDownloadHelper.DownloadFileToPresentation(model.image_url, (contentImageName, ifContentDownSuccess) =>
            {
                progress?.Invoke(1, 2);
                if (ifContentDownSuccess)
                {
                    model.image_local_path = contentImageName;
                }
                else
                {
                    finish?.Invoke(null);
                    return;
                }

                // The element is 520 wide, centred on the origin, and keeps the question's aspect
                // ratio. Example: width 600 and height 500 give 520 × 500 / 600 ≈ 433.3, so the
                // rect is (-260, -216.7, 520, 433.3).
                float shapeHeight = 520f * model.height / model.width;
                shape.shapeStyle.SetRect(-260, -shapeHeight / 2, 520, shapeHeight);
                if (!String.IsNullOrEmpty(model.audio_url))
                {
                    // An audio failure is not fatal. The shape is still finished, just without
                    // audio_local_path.
                    HttpDownloadHelper.DownloadFileToPresentation(model.audio_url, (audioFileName, ifAudioDonwSuccess) =>
                    {
                        progress?.Invoke(2, 2);
                        if (ifAudioDonwSuccess)
                        {
                            model.audio_local_path = audioFileName;
                        }

                        finish?.Invoke(shape);
                    }, null, "mp3");
                }
                else
                {
                    finish?.Invoke(shape);
                }
            });
        }
    }
}
