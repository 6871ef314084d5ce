/*
 * Exported to MEF, this handler serves exercise shapes. It supplies their view model and view, has
 * no attribute view, opens the exercise editor and lists the files a shape uses. The static
 * ExerciseShape deep-copies a question model into a new shape and names unnamed areas. It then
 * chains downloads: the title image, then the content image, then one audio file per area, all
 * started together. A shared counter of finished downloads decides when finish fires. Unlike
 * ExerciseQShape, a failed download never stops the build.
 */
using fastJSON;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Windows.Controls;

namespace DalviTra
{
    /// <summary>
    /// 练习
    /// </summary>
    [Export("IShapeManager", typeof(IShapeManager))]
    public class ExerciseShapeManager : IShapeManager, IShapeAttribute
    {
        public ShapeType ShapeType
        {
            get
            {
                return ShapeType.Exercise;
            }
        }

        /// <summary>
        /// Area audio is listed from audio_url. After ExerciseShape, a successful download has
        /// replaced that URL with the local file name.
        /// </summary>
        public List<string> GetUsedResources(Shape shape)
        {
            List<string> resources = new List<string>();
            if (shape.extensionStyle != null)
            {
                ExerciseQuestionModel sourceModel = ((ExerciseExtStyle)shape.extensionStyle).questionInfo;
                if (sourceModel != null)
                {
                    if (!String.IsNullOrEmpty(sourceModel.title_image_local_path))
                    {
                        resources.Add(sourceModel.title_image_local_path);
                    }
                    if (!String.IsNullOrEmpty(sourceModel.content_image_local_path))
                    {
                        resources.Add(sourceModel.content_image_local_path);
                    }
                    if (sourceModel.area != null && sourceModel.area.Count > 0)
                    {
                        //选项
                        foreach (var item in sourceModel.area)
                        {
                            if (!String.IsNullOrEmpty(item.audio_url))
                            {
                                resources.Add(item.audio_url);
                            }
                        }
                    }
                }
            }

            return resources;
        }

        public IShapeBaseVM CreateShapeVM()
        {
            return new ExerciseShapeVM();
        }

        public UserControl CreateShapeView()
        {
            return new ExerciseShapeView();
        }

        public UserControl CreateAttributeView(string attributeType)
        {
            return null;
        }

        public void ShowAttribute(string type = null)
        {
            EditorInstance<ExerciseEditorVM>.Instance.Show();
        }

        public static void ExerciseShape(ExerciseQuestionModel model, Action<Shape> finish = null, Action<int, int> progress = null)
        {
            model = JSON.DeepCopy<ExerciseQuestionModel>(model);

            Shape shape = Shape.BlankShape(ShapeType.Exercise);
            ExerciseExtStyle extStyle = new ExerciseExtStyle();
            extStyle.questionInfo = model;
            shape.extensionStyle = extStyle;

            //元素名称
            if (model.area == null)
            {
                model.area = new List<ExerciseClickAreaModel>();
            }
            // Only empty names are filled, with their 1-based position. Example: names "", "A", ""
            // become "1", "A", "3". Existing names are kept even if they repeat.
            foreach (var item in model.area)
            {
                if (String.IsNullOrEmpty(item.name))
                {
                    item.name = (model.area.IndexOf(item) + 1).ToString();
                }
            }

            // The total counts the title image, the content image and one audio per area. Example:
            // 3 areas give a total of 5, reported from (0,5) up to (5,5).
            int totalDown = model.area.Count + 2;
            int currentDown = 0;

            progress?.Invoke(currentDown, totalDown);
            HttpDownloadHelper.DownloadFileToPresentation(model.title_image_url, (titleImageName, ifTitleDownSuccess) =>
            {
                currentDown++;
                progress?.Invoke(currentDown, totalDown);
                if (ifTitleDownSuccess)
                {
                    model.title_image_local_path = titleImageName;
                    // The title size is the image's pixel size, read from the image cache.
                    var imageCache = ImageCacheHelper.GetImageCache(titleImageName);
                    model.titleImageRectHeight = imageCache.bitmapImage.PixelHeight;
                    model.titleImageRectWidth = imageCache.bitmapImage.PixelWidth;
                }

                HttpDownloadHelper.DownloadFileToPresentation(model.content_image_url, (contentImageName, ifContentDownSuccess) =>
                {
                    currentDown++;
                    progress?.Invoke(currentDown, totalDown);
                    if (ifContentDownSuccess)
                    {
                        model.content_image_local_path = contentImageName;
                        var imageCache = ImageCacheHelper.GetImageCache(contentImageName);
                        // The content image is set 1900 wide, and its height keeps the pixel
                        // aspect ratio. Example: 1000 × 1500 px gives 1900 × 1500 / 1000 = 2850.
                        model.contentImageRectWidth = 1900;
                        model.contentImageRectHeight = 1900f * imageCache.bitmapImage.PixelHeight / imageCache.bitmapImage.PixelWidth;
                    }

                    // The element is 520 wide and centred. model.Height is scaled by 520 /
                    // contentImageRectWidth; without that width (no content image) the element
                    // keeps its size.
                    if (model.contentImageRectWidth > 0)
                    {
                        double shapeHeight = model.Height * 520f / model.contentImageRectWidth;
                        shape.shapeStyle.SetRect(-260, -shapeHeight / 2, 520, shapeHeight);
                    }
                    if (model.area.Count > 0)
                    {
                        // All area downloads start at once, and their callbacks share currentDown.
                        // finish fires only from the callback that brings the count to totalDown,
                        // whatever order they arrive in.
                        foreach (var area in model.area)
                        {
                            //选项的语音文件
                            HttpDownloadHelper.DownloadFileToPresentation(area.audio_url, (areaAudioFileName, ifAreaAudioDonwSuccess) =>
                            {
                                currentDown++;
                                progress?.Invoke(currentDown, totalDown);
                                if (ifAreaAudioDonwSuccess)
                                {
                                    // On success the remote URL is replaced by the local file
                                    // name. On failure the URL stays.
                                    area.audio_url = areaAudioFileName;
                                }

                                if (currentDown == totalDown)
                                {
                                    finish?.Invoke(shape);
                                }
                            }, null, "mp3");
                        }
                    }
                    else
                    {
                        // With no areas, the build finishes right after the content image. The
                        // last progress report is then (2,2).
                        finish?.Invoke(shape);
                    }
                });
            });
        }
    }
}
