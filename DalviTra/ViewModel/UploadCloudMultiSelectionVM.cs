/*
 * Lets the user browse cloud courseware folder by folder and choose several files. Show sets the
 * callback, preselects cloud rows from the current upload list and loads the root folder.
 * OpenCommand either opens a folder or toggles a file in a dictionary keyed by sid. That
 * dictionary survives folder changes, and each folder load checks it to mark items. ConfirmCommand
 * passes the selected entries to the callback.
 */
using GalaSoft.MvvmLight.Command;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace DalviTra
{
    /// <summary>
    /// 从云端课件中选择多个文件
    /// </summary>
    public class UploadCloudMultiSelectionVM : HomeAlertVM
    {
        private static UploadCloudMultiSelectionVM _instance;

        public static UploadCloudMultiSelectionVM Instance => _instance ?? (_instance = new UploadCloudMultiSelectionVM());

        private ObservableCollection<PresentitionGroupItemModel> items = new ObservableCollection<PresentitionGroupItemModel>();

        /// <summary>
        /// 当前文件夹的子文件夹和文件
        /// </summary>
        public ObservableCollection<PresentitionGroupItemModel> Items
        {
            get { return items; }
            set { Set(ref items, value); }
        }

        private bool directContribution;

        /// <summary>
        /// 直接投稿
        /// </summary>
        public bool DirectContribution
        {
            get { return directContribution; }
            set { Set(ref directContribution, value); }
        }

        /// <summary>
        /// 已选文件(按sid), 切换文件夹时保留
        /// </summary>
        private readonly Dictionary<string, PresentitionGroupItemModel> selected = new Dictionary<string, PresentitionGroupItemModel>();

        private Action<IEnumerable<PresentitionGroupItemModel>> confirmAction;

        private RelayCommand<PresentitionGroupItemModel> openCommand;

        /// <summary>
        /// 点击文件夹进入, 点击文件切换选中
        /// </summary>
        public RelayCommand<PresentitionGroupItemModel> OpenCommand => openCommand ?? (openCommand = new RelayCommand<PresentitionGroupItemModel>(item =>
        {
            // Folders are opened by their id; files never reach LoadFolder from here.
            if (item.IfGroup)
            {
                LoadFolder(item.id);
                return;
            }
            // Toggling updates both the item's check mark and the dictionary, replacing any
            // preselected placeholder entry with the item that is now shown.
            item.IsSelect = !item.IsSelect;
            if (item.IsSelect)
                selected[item.sid] = item;
            else
                selected.Remove(item.sid);
        }));

        private RelayCommand rootCommand;

        /// <summary>
        /// Folder id 0 is the root, the same id Show loads first.
        /// </summary>
        public RelayCommand RootCommand => rootCommand ?? (rootCommand = new RelayCommand(() => LoadFolder(0)));

        private RelayCommand confirmCommand;

        public RelayCommand ConfirmCommand => confirmCommand ?? (confirmCommand = new RelayCommand(() =>
        {
            if (selected.Count == 0)
            {
                TipManager.Tips("请选择文件！");
                return;
            }
            // Passes a copied list of the selected entries; Dictionary enumeration order is
            // unspecified, so callers should not rely on click order.
            confirmAction?.Invoke(selected.Values.ToList());
        }));

        /// <summary>
        /// 打开选择框, current 中的云端课件预先选中
        /// </summary>
        public void Show(ObservableCollection<CoursewareMegagameMulitModel> current, bool directContribution, Action<IEnumerable<PresentitionGroupItemModel>> confirm)
        {
            confirmAction = confirm;
            DirectContribution = directContribution;
            selected.Clear();
            if (current != null)
            {
                // Only rows with type 2 are treated as cloud files; their cloud_courseware_id, as
                // a string, is used as the sid key.
                foreach (var row in current.Where(r => r.type == 2))
                {
                    selected[row.cloud_courseware_id.ToString()] = new PresentitionGroupItemModel { sid = row.cloud_courseware_id.ToString(), FileName = row.courseware_file_name, file_size = row.size, IsSelect = true };
                }
            }
            // The dictionary is filled before the first folder loads, so matching files already
            // appear checked.
            LoadFolder(0);
            Show();
        }

        private void LoadFolder(int groupId)
        {
            // When not logged in nothing is fetched, and the dialog still opens with whatever
            // Items it held before.
            if (!UserInfo.IfLogin)
            {
                TipManager.Tips("请先登录");
                return;
            }
            HttpHelper.Post(HttpParam.GetCoursewareFolderList(groupId), (msg, res) =>
            {
                var data = res.GetData<WebUserPresentationListModel>() ?? new WebUserPresentationListModel();
                // Folders come first, then files; a file's id is its group_id, and IsSelect comes
                // from the shared dictionary.
                var list = data.folder_list.Select(f => new PresentitionGroupItemModel { id = f.id, parent_id = f.parent_id, FileName = f.group_name, IfGroup = true })
                    .Concat(data.course_ware_list.Select(f => new PresentitionGroupItemModel { id = f.group_id, sid = f.sid, FileName = f.NameText, file_size = f.size, IsSelect = selected.ContainsKey(f.sid) }));
                Items = new ObservableCollection<PresentitionGroupItemModel>(list);
            }, err => TipManager.Tips(err));
        }
    }
}
