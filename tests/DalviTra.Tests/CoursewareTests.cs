/*
 * Each test builds its own input inline and shares no state with the others. The submit test reads
 * the request back through fastJSON.JSON.ToJSON, so members marked JsonIgnore are already gone
 * when its assertions run.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Newtonsoft.Json.Linq;
using Xunit;

namespace DalviTra.Tests
{
    /// <summary>
    /// Quality courseware: the models' JSON shapes, the filter picker's selection rules, the requests
    /// of the courseware calls.
    /// </summary>
    public class CoursewareTests
    {
        [Fact]
        public void AttributeTreeReadsTheServersSnakeCaseKeys()
        {
            // Four levels nest here, from section to classification to catalog to child, with ids
            // 1 to 4. book_list is null in the JSON and must stay null rather than become an empty
            // list.
            var res = ResponseModel.Parse("{\"code\":0,\"data\":{\"school_section_list\":[{\"id\":1,\"name\":\"小学\",\"if_select\":1,\"classification_list\":[" +
                "{\"id\":2,\"name\":\"同步\",\"if_select\":1,\"book_list\":null,\"catalog_list\":[{\"id\":3,\"name\":\"第一单元\",\"if_select\":1,\"child_list\":[{\"id\":4,\"name\":\"第1课\",\"if_select\":1,\"child_list\":null}]}]}]}]}}");

            var tree = res.GetData<CoursewareAttributesInfoModel>();

            var section = tree.School_section_list.Single();
            var unit = section.Classification_list.Single().Catalog_list.Single();
            Assert.Equal("第1课", unit.Child_list.Single().Name);
            Assert.Null(section.Classification_list.Single().Book_list);
            Assert.Equal(1, unit.If_select);
        }

        [Fact]
        public void FilterPickerReadsSavedIndexesAndReportsOnlyRealChanges()
        {
            // subjectIndex 1 points at the second subject, whose id is 3. There is no grade list,
            // so gradeIndex 4 points at nothing, and the picker must give GradeId 0 without
            // throwing.
            var tags = new TagsInfo
            {
                subject_list = new List<TagItem> { new TagItem { id = 1, name = "数学" }, new TagItem { id = 3, name = "语文" } },
                edition_list = new List<TeachingMaterial> { new TeachingMaterial { id = 9, book_type = 2, name = "人教版" } },
                subjectIndex = 1,
                gradeIndex = 4
            };
            var picker = new CoursewareFilterPicker(tags);
            var changes = new List<string>();
            picker.ParameterChanged += (name, index) => changes.Add(name + index);

            Assert.Equal(3, picker.SubjectId);
            Assert.Equal(0, picker.GradeId);
            Assert.Equal(2, picker.Edition.book_type);
            // Setting -1 must raise no event, and setting 0 must raise exactly one, reported as
            // the name "subjectIndex" with the index appended. The picker also writes the 0 back
            // into the TagsInfo it was given.
            picker.SubjectIndex = -1;
            picker.SubjectIndex = 0;

            Assert.Equal(new[] { "subjectIndex0" }, changes);
            Assert.Equal(0, tags.subjectIndex);
            Assert.True(new CoursewareFilterPicker().IsEmpty);
        }

        [Fact]
        public void BatchSubmitSendsEachCoursewareWithoutItsScreenState()
        {
            // No price is set on the row, yet the sent item must carry 500. filePath and the grade
            // selection are screen state that must not reach the request.
            var row = new CoursewareMegagameMulitModel { type = 1, title = "分数", content = "简介", filePath = "c:\\a.pptx", catalog_id = 4, courseware_url = "http://x/a.pptx" };
            row.SubmitDetailGradenerMulitSelected = new DetailsOfGradenerCoinComBoxModel { ValueId = 5 };

            var param = HttpParam.SubmitCoursewareInfoBatch(new ObservableCollection<CoursewareMegagameMulitModel> { row });
            // The JObject indexer gives null for a missing key, so the Assert.Null checks below
            // prove that those members were left out of the JSON.
            var sent = (JObject)JObject.Parse(fastJSON.JSON.ToJSON(param.param))["courseware_list"].Single();

            Assert.Equal("/api/SubmitCoursewareInfoBatch", param.url);
            Assert.Equal(500, (int)sent["price"]);
            Assert.Equal(4, (int)sent["catalog_id"]);
            Assert.Equal("分数", (string)sent["title"]);
            Assert.Null(sent["filePath"]);
            Assert.Null(sent["SubmitDetailGradenerMulitSelected"]);
            Assert.Null(sent["CurrentContentCompleted"]);
        }
    }
}
