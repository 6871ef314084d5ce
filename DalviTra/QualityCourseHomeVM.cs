/*
 * Backs a courseware home page. A single shared instance fetches banner images and a filtered list
 * of courseware groups over HTTP. Each success callback replaces a whole observable collection and
 * then raises IsShowEmpty, so the empty-page state is recomputed. Filter values are read from the
 * picker owned by QualityCoursewareVM at the moment a request is built. Show calls LoadData, which
 * sends a residence-time event, runs the base loading and requests banners; the courseware list
 * needs an Edition chosen before it can be requested.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;

namespace DalviTra
{
    public class QualityCourseHomeVM : QualityCoursewarePage
    {
        static QualityCourseHomeVM _instance;
        /// <summary>
        /// Created on first access and reused afterwards, so every caller sees the same banner and
        /// courseware collections.
        /// </summary>
        public static QualityCourseHomeVM Instance { get { return _instance ?? (_instance = new QualityCourseHomeVM()); } }

        /// <summary>
        /// 筛选条件
        /// </summary>
        public static CoursewareFilterPicker FilterPicker
        {
            get
            {
                // Returns the picker held by the other view model, so filter changes made there
                // show up in the next request built here.
                return QualityCoursewareVM.Instance.FilterPicker;
            }
        }

        /// <summary>
        /// 轮播图列表
        /// </summary>
        ObservableCollection<BannerModel> bannerList = new ObservableCollection<BannerModel>();
        public ObservableCollection<BannerModel> BannerList
        {
            get { return bannerList; }
            set
            {
                Set(ref bannerList, value);
            }
        }

        /// <summary>
        /// 课件字表数据
        /// </summary>
        ObservableCollection<FirstPageCoursewareModel> firstPageCoursewareList = new ObservableCollection<FirstPageCoursewareModel>();
        public ObservableCollection<FirstPageCoursewareModel> FirstPageCoursewareList
        {
            get { return firstPageCoursewareList; }
            set
            {
                Set(ref firstPageCoursewareList, value);
            }
        }

        /// <summary>
        /// 是否显示空页面
        /// </summary>
        public bool IsShowEmpty
        {
            get
            {
                // True only when both lists are null or have no items; for example, 0 banners and
                // 3 courseware groups gives false. Because this is computed, the loaders must
                // raise its change notification by name after replacing a list.
                return (BannerList == null || BannerList.Count == 0) && (FirstPageCoursewareList == null || FirstPageCoursewareList.Count == 0);
            }
        }

        /// <summary>
        /// 轮片数据
        /// </summary>
        public void GetBannerImages(Action<string> success = null, Action<string> fail = null)
        {
            // Acts as a cache: once banners are loaded, repeated LoadData calls skip the request.
            // An empty or failed response leaves the list empty, so the next call asks again.
            if (BannerList != null && BannerList.Count > 0) //已经加载完了
            {
                return;
            }

            HttpHelper.Post(HttpParam.GetBannerImages(), (msg, res) =>
            {
                // A null data payload becomes an empty list, so BannerList ends up empty rather
                // than null.
                IEnumerable<BannerInfo> bannerInfos = res.GetData<List<BannerInfo>>() ?? new List<BannerInfo>(); //得到解析数据

                // Each banner's jump_op string is parsed as JSON into a JumpInfo to read its
                // redirect_url. The collection is replaced through the setter, not filled in
                // place, so bindings receive the new instance.
                BannerList = new ObservableCollection<BannerModel>(
                    bannerInfos.Select(info => new { info, jump = fastJSON.JSON.ToObject<JumpInfo>(info.jump_op) })
                    .Select(d => new BannerModel() { image_url = d.info.image_url, redirect_url = d.jump.redirect_url }).ToList());

                RaisePropertyChanged("IsShowEmpty");
                success?.Invoke(msg);
            },
            (msg, res) =>
            {
                Console.WriteLine(msg);
                fail?.Invoke(msg);
            });
        }

        /// <summary>
        /// 课件字表数据
        /// </summary>
        public void GetFirstPageCoursewareList(Action<string> success = null, Action<string> fail = null)
        {
            // The selected Edition supplies both id and book_type to the request. Without it the
            // method only logs and returns, calling neither success nor fail.
            if (FilterPicker.Edition == null) //参数不足, 还没有选中数据
            {
                Console.WriteLine("GetFirstPageCoursewareList 未选中教材版本");
                return;
            }
            HttpHelper.Post(HttpParam.GetFirstPageCoursewareList(FilterPicker.GradeId, FilterPicker.Edition.id, FilterPicker.Edition.book_type,
                             FilterPicker.PeriodId, FilterPicker.SubjectId, FilterPicker.VolumeId), (msg, res) =>
                             {
                                 // Groups whose courseware_list is null or empty are dropped. A
                                 // null payload yields null here, and the next line turns that
                                 // into an empty collection.
                                 List<FirstPageCoursewareModel> models = res.GetData<List<FirstPageCoursewareModel>>()?.Where(page => page.courseware_list != null && page.courseware_list.Count != 0)?.ToList(); //得到解析数据
                                 FirstPageCoursewareList = new ObservableCollection<FirstPageCoursewareModel>(models ?? new List<FirstPageCoursewareModel>());

                                 RaisePropertyChanged("IsShowEmpty");

                                 success?.Invoke(msg);
                             },
                (msg, res) =>
                {
                    Console.WriteLine(msg);
                    fail?.Invoke(msg);
                });
        }

        /// <summary>
        /// 加载数据
        /// </summary>
        public override void LoadData()
        {
            // Sent on every load, before the base loading and the banner request.
            SensorsInfoManager.SensorsHelp?.SendEvent(SensorsInfoManager.GetResidenceTime("Home/QualityCourseware/Page/QualityCourseHome", "精品课件--主页", "", "Home"));
            base.LoadData();
            GetBannerImages();
        }

        public override void Show()
        {
            base.Show();
            LoadData();
        }
    }
}
