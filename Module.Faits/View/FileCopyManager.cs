/*
 * Downloads a case's data from an FTP server into a local folder and, for non-weather cases,
 * rewrites file names and headers so that their dates are shifted. The start button runs
 * ThreadCopyFile on a pool thread. ThreadCopyFile walks the remote tree with DownLoadFile, which
 * recurses into subfolders first, keeps files whose name-encoded time falls in a window before the
 * case time, and downloads them in parallel through DownLoadFiles while waiting on a shared event
 * and counter. When _testType is above zero the data lands in a sibling temp folder, and
 * CopyDirectoryAndFiles then copies it into the destination, shifting each dated file by _difYear
 * and _difDay through CopyFile and GetFileInfo. Failures gather in _states and the first one is
 * reported when the run ends, while bBeasy blocks closing the dialog.
 */
using System;
using System.Globalization;
using System.IO;
using System.Net;
using System.Threading;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using System.Collections.Generic;
using Module.Faits.Model;
using DevComponents.DotNetBar.Metro;
using FluentFTP;

namespace Module.Faits.View
{
    /// <summary>
    /// Connection settings and date offsets come in through write-only properties, and the worker
    /// thread reads them directly, so they must be set before the start button is pressed.
    /// </summary>
    public class FileCopyManager : MetroForm
    {
        private string _sourPath; //源文件路径
        private string _destPath; //目标文件路径
        private string _tmpPath;  //临时文件路径
        private string _radarID;
        private DateTime _caseDate; //个例时间
        /// <summary>
        /// Added as years to each renamed file's time in CopyDirectoryAndFiles; _difDay is added
        /// after it.
        /// </summary>
        private int _difYear; //下载数据时个例时间的年差异
        private int _difDay; //下载数据时个例时间的天差异
        /// <summary>
        /// Zero sends the download straight into the destination and uses 12-hour windows; above
        /// zero routes the data through a temp folder with renaming and uses wider windows.
        /// </summary>
        private int _testType; //个例类型（0:天气 1：试报回顾 2：数值预报检验)
        private bool _setFalseTime;  //是否修改虚拟个例文件时间
        private string _ip;
        private string _user;
        private string _pwd;
        /// <summary>
        /// True while a run is in progress; FileCopyManager_FormClosing refuses to close the dialog
        /// while it is set.
        /// </summary>
        private bool bBeasy = false;
        /// <summary>
        /// Files of the folder being waited for not yet ended; each folder's states share their own.
        /// </summary>
        private int[] filesLeft = new int[1];
        /// <summary>
        /// Event for the folder whose files are downloading now; it is null between folders, and
        /// butKeepOnDown_Click checks for that before setting it.
        /// </summary>
        private ManualResetEvent waitObject;
        /// <summary>
        /// Every file queued in this run, and every file that failed to copy, with its error.
        /// </summary>
        private List<FtpState> _states = new List<FtpState>();
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label labInfo;
        private System.Windows.Forms.Button butBeginDownLoad;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Label labFile;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label labSize;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button butKeepOnDown;
        /// <summary>
        /// These values are read on the worker thread, so changing them during a run affects the
        /// folders still to come.
        /// </summary>
        public int difYear { set { _difYear = value; } }
        public int difDay { set { _difDay = value; } }
        public int testType { set { _testType = value; } }
        public bool setFalseTime { set { _setFalseTime = value; } }
        /// <summary>
        /// Host and credentials are used both for listing through FtpReader and for each FtpClient
        /// in DownLoadFiles.
        /// </summary>
        public string IP { set { _ip = value; } }
        public string User { set { _user = value; } }
        public string PassWord { set { _pwd = value; } }
        public string RadarID { set { _radarID = value; } }
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="spath">源目录路径</param>
        /// <param name="dpath">目标目录路径</param>
        /// <param name="info">提示信息</param>
        /// <param name="dt">个例时间</param>
        public FileCopyManager(string spath, string dpath, string info, DateTime dt)
        {
            InitializeComponent();
            _sourPath = spath;
            _destPath = dpath;
            _caseDate = dt;
            // The label shows only the date part of the case time, while the filters compare the
            // full date and time.
            labInfo.Text = "个例时间: " + _caseDate.ToString("yyyy-MM-dd") + "\r\n" + info;
        }

        /// <summary>
        /// 窗体载入
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FileCopyProgress_Load(object sender, EventArgs e)
        {
            _tmpPath = System.IO.Path.Combine(Application.StartupPath, "\\Modules\\Faits\\temp\\");
        }

        /// <summary>
        /// 开始复制文件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void butBeginDownLoad_Click(object sender, EventArgs e)
        {
            // Disabled so only one run starts. The work runs on a pool thread through BeginInvoke,
            // keeping the dialog responsive; a run that throws is reported and may be closed.
            butBeginDownLoad.Enabled = false;
            Action<string, string> ac = new Action<string, string>(this.ThreadCopyFile);
            // EndInvoke in the callback rethrows any exception from ThreadCopyFile, which is how a
            // failed run reaches the message below instead of being lost.
            ac.BeginInvoke(_sourPath, _destPath, delegate (IAsyncResult ar)
            {
                try
                {
                    ac.EndInvoke(ar);
                }
                catch (Exception ex)
                {
                    MessageBox.Show("下载失败：" + ex.Message);
                    bBeasy = false;
                }
            }, null);
        }

        /// <summary>
        /// 个例数据下载
        /// </summary>
        /// <param name="spath">远程FTP目录路径</param>
        /// <param name="tpath">本地数据存放路径</param>
        public void ThreadCopyFile(string spath, string tpath)
        {
            // bBeasy is set first so the dialog cannot be closed while folders are removed,
            // downloaded or copied.
            string tempath = "";
            bBeasy = true;
            if (_testType > 0)
            {
                // _destPath is expected to end in a separator: dropping its last character and
                // taking the directory gives the parent. Example: D:\data\case\ gives D:\data, so
                // the temp folder is D:\data\temp\.
                tempath = Path.GetDirectoryName(_destPath.Substring(0, _destPath.Length - 1)) + "\\temp\\";
                if (Directory.Exists(tempath))
                {
                    // A leftover temp folder is removed so that files from an earlier run are not
                    // copied again.
                    Directory.Delete(tempath, true);
                }
                DownLoadFile(_sourPath, tempath);
                // The temp tree is copied into tpath with renamed and re-dated files, and then
                // deleted.
                CopyDirectoryAndFiles(tempath, tpath);
                if (Directory.Exists(tempath))
                {
                    Directory.Delete(tempath, true);
                }
            }
            else
            {
                DownLoadFile(_sourPath, _destPath);
            }
            // This message is shown from the background thread; it names a file that failed.
            FtpState failed = _states.Find(s => s.OperationException != null);
            MessageBox.Show(failed == null ? "下载完成!" : "下载失败：" + failed.FileName + "\r\n" + failed.OperationException.Message);
            bBeasy = false;
        }

        /// <summary>
        /// 下载文件（原路径资料下载到目标路径）
        /// </summary>
        /// <param name="souPath">源文件路径</param>
        /// <param name="tarPath">目标路径</param>
        private void DownLoadFile(string souPath, string tarPath)
        {
            //获取目录下所有文件夹以及文件
            FtpListItem[] items = FtpReader.ListFilesAndDirectories(_ip, _user, _pwd, souPath);
            // A null listing means this branch downloads nothing and its target folder is not
            // created.
            if (items == null)
            {
                return;
            }
            if (!Directory.Exists(tarPath))   //如果不存在就创建此目录
            {
                Directory.CreateDirectory(tarPath);
            }
            // Subfolders are walked first, depth first, so a folder's own files are fetched only
            // after all of its subfolders finish.
            foreach (FtpListItem f in items)
            {
                if (f.Type != FtpFileSystemObjectType.File)    //文件夹时
                {
                    string strDir = f.Name;
                    // Folders named answer are never downloaded, at any depth.
                    if (strDir == "answer")
                    {
                        continue;
                    }
                    string sPath = souPath + f.Name + "/";
                    if (_testType == 0)
                    {
                        // For weather cases, a folder below a radar path, other than the radar
                        // folder itself, is followed only when its path contains _radarID after
                        // the first character. Example: /case/radar/Z9010/ with _radarID Z9010 is
                        // kept, and /case/radar/Z9200/ is skipped.
                        if (sPath.IndexOf("radar") > 0 && strDir != "radar")
                        {
                            if (sPath.IndexOf(_radarID) < 1)
                            {
                                continue;
                            }
                        }
                        Console.WriteLine(sPath + "\r\n");
                    }
                    
                    // Path.GetFileName keeps only the last segment of the listed name, so each
                    // local folder mirrors its remote folder by short name.
                    string tPath = Path.Combine(tarPath, Path.GetFileName(f.Name));
                    DownLoadFile(sPath, tPath);
                }
            }
            List<string> fileNames = new  List<string>();
            // A second pass over the same listing picks files; any item that is not a directory is
            // treated as one.
            foreach (FtpListItem f in items)
            {
                if (f.Type != FtpFileSystemObjectType.Directory)    //文件时
                {
                    // A name that matches a pattern but is not a valid date makes ParseExact
                    // throw, and the empty catch below drops that file without a report.
                    try
                    {
                        string fname = f.Name;
                        var dtime = _caseDate;  //文件时间
                        var windowStart = _caseDate;    //个例时间
                        if (Regex.IsMatch(fname, @"^\d{8}.\d{3}$"))     //卫星云图
                        {
                            //云图文件名称：yyMMddHH.cid
                            //天气个例： 
                            //  根据北京时东八区加个12小时，例如个例时间是2016/4/1，判断文件时间在2016/3/31 12:00-2016/4/1才下载，
                            //  个例时间是上个月最后一天，比如2016/4/30，则下载的时间区间则从天气个例时间到个例时间2016/5/1 中间减去12小时为止即：2016/4/30 12:00-2016/5/1
                            //EC预报检验：
                            //个例时间予报预报最近2天前
                            if (_testType == 0)
                            {
                                windowStart = _caseDate.AddHours(-12);
                            }
                            else
                            {
                                // Non-weather cases look back two days. For a case at 2016-04-01
                                // 00:00 the window starts at 2016-03-30 00:00.
                                windowStart = _caseDate.AddDays(-2);
                            }
                            dtime = DateTime.ParseExact(fname.Substring(0, 8), "yyMMddHH", CultureInfo.CurrentCulture);
                        }
                        else if (Regex.IsMatch(fname, @"^\d{10}.\d{3}$"))  //EC，Grapes 72小时形势预报场
                        {
                            //EC,Grapes文件名称:2016040712.003yyMMddHH.cid，修改6
                            //EC预报检验:个例时间予报预报最近1天前 
                            //天气个例：根据北京时东八区加个12小时，例如个例时间是2016/4/1，判断文件时间在2016/3/31 12:00-2016/4/1才下载，
                            //个例时间是上个月最后一天，比如2016/4/30，则下载的时间区间则从天气个例时间到个例时间2016/5/1 中间减去12小时为止即：2016/4/30 12:00-2016/5/1
                            if (_testType == 0)
                            {
                                windowStart = _caseDate.AddHours(-12);    
                            }
                            else
                            {
                                // Non-weather model fields look back one day instead of two.
                                windowStart = _caseDate.AddDays(-1);
                            }

                            // The first ten digits are read as yyMMddHHmm, so 1604071200.024 gives
                            // 2016-04-07 12:00.
                            dtime = DateTime.ParseExact(fname.Substring(0, 10), "yyMMddHHmm", CultureInfo.CurrentCulture);
                        }
                        else if (Regex.IsMatch(fname, @"^\d{8}.\d{6}.\d{2}.\d{2}|\d{3}.\d{3}$"))   //雷达图形文件
                        {
                            // Radar files look back only two hours, for every case type.
                            windowStart = _caseDate.AddHours(-2);
                            dtime = DateTime.ParseExact(fname.Substring(0, 15), "yyyyMMdd.HHmmss", CultureInfo.CurrentCulture);
                            // Example: 20160331.150000 becomes 2016-03-31 23:00, which is inside
                            // [22:00, 00:00) for a case at 2016-04-01 00:00, so the file is kept.
                            dtime = dtime.AddHours(8);   //北京时需加8小时
                        }
                        else
                        {
                            // Names that match none of the patterns are never downloaded.
                            continue;
                        }
                        // A file is kept only if windowStart <= file time < case time. Example: a weather
                        // case dated 2016-04-01 00:00 gives windowStart = 2016-03-31 12:00. Satellite file
                        // 16033118.xxx (18:00) is kept, but 16040100.xxx equals the case time and
                        // is skipped.
                        if (dtime >= windowStart && dtime < _caseDate)
                        {
                            fileNames.Add(fname);
                        }                        
                    }
                    catch (Exception)
                    {
                    }
                }
            }
            if (fileNames.Count > 0)
            {
                // One event is shared by every file queued for this directory. The counter holds
                // the files left; the worker that ends the last one, done or failed, sets it.
                waitObject = new ManualResetEvent(false);
                int fileCount = fileNames.Count;
                filesLeft = new int[] { fileCount };
                // These limits apply to the process-wide thread pool, not only to this dialog, and
                // they are set again for every folder that has files.
                ThreadPool.SetMinThreads(1, 1);        //设置线程池中最小线程数为1
                ThreadPool.SetMaxThreads(10, 10);      //设置线程池中最大线程数为10
                for (int i = 0; i < fileCount; i++)
                {
                    // Each file gets its own state that shares the event and the counter. The
                    // states also go into _states so that failures can be found after the run.
                    FtpState state = new FtpState();
                    state.RemotePath = souPath;
                    state.LocalPath = tarPath;
                    state.FileName = fileNames[i];
                    state.OperationComplete = this.waitObject;
                    state.FilesLeft = filesLeft;
                    _states.Add(state);
                    ThreadPool.QueueUserWorkItem(new WaitCallback(this.DownLoadFiles), state);
                }
                // After a timeout the method returns while downloads may still be running. The
                // next folder replaces the waitObject and filesLeft fields, but running workers
                // keep the old ones through their own states.
                waitObject.WaitOne(180000, true);    //超过3分钟跳出，以容错
                // Cleared so that butKeepOnDown_Click has nothing to set between folders.
                waitObject = null;
                fileNames.Clear();
            }
        }

        /// <summary>
        /// Queues a fixed list of files from one folder and waits the way the end of DownLoadFile
        /// does, with the same three-minute limit.
        /// </summary>
        private void BeginDownLoadFiles(string remotePath, string localPath, string[] files)
        {
            waitObject = new ManualResetEvent(false);
            //状态对象时用于在线程间传递信息
            int fileCount = files.Length;
            filesLeft = new int[] { fileCount };
            ThreadPool.SetMinThreads(1, 1);        //设置线程池中最小线程数为1
            ThreadPool.SetMaxThreads(10, 10);      //设置线程池中最大线程数为10
            for (int i = 0; i < fileCount; i++)
            {
                FtpState state = new FtpState();
                state.RemotePath = remotePath;
                state.LocalPath = localPath;
                state.FileName = files[i];
                state.OperationComplete = this.waitObject;
                state.FilesLeft = filesLeft;
                _states.Add(state);
                ThreadPool.QueueUserWorkItem(new WaitCallback(this.DownLoadFiles), state);
            }
            waitObject.WaitOne(180000, true);    //超过3分钟跳出，以容错
            waitObject = null;
        }

        /// <summary>
        /// Runs on a pool thread for one file: it downloads the whole file into memory with a new
        /// client, writes it under LocalPath, shows its size and then counts it off.
        /// </summary>
        private void DownLoadFiles(object obj)
        {
            FtpState state = (FtpState)obj;

            FtpClient client = new FtpClient();
            try
            {
                string tarfilename = Path.Combine(state.LocalPath, state.FileName);
                // RemotePath already ends in '/', so Path.Combine appends the file name directly,
                // as in /case/sat/ plus 16033118.000.
                string remotpath = Path.Combine(state.RemotePath, state.FileName);

                client.Host = "ftp://" + _ip;
                client.Credentials = new NetworkCredential(_user, _pwd);

                byte[] data;

                // The whole file is held in one byte array before it is written, so memory use
                // grows with file size times the number of parallel workers.
                client.Download(out data, remotpath);
                long size = data.Length;
                // FileMode.Create overwrites a local file of the same name.
                using (FileStream fs = new FileStream(tarfilename, FileMode.Create, FileAccess.ReadWrite, FileShare.ReadWrite))
                {
                    fs.Write(data, 0, data.Length);
                    fs.Flush();
                    fs.Close();
                }
                
                // Stage 0 shows the remote path and its byte count without a prefix.
                UpdateLabellText(0, remotpath, size.ToString());
            }
            catch (Exception ex)
            {
                // The exception is stored on the state object and reported at the end of the run.
                state.OperationException = ex;
            }
            //使用Interlocked增加和减少共用开销较小的整数值，Interlocked的所有方法都可以执行成功，而不会被操作系统抢占。
            if (System.Threading.Interlocked.Decrement(ref state.FilesLeft[0]) == 0)
            {
                state.OperationComplete.Set();
            }
            client.Disconnect();
            client.Dispose();
        }
        /// <summary>
        /// 文件夹与文件复制
        /// </summary>
        /// <param name="SourcePath">源文件夹路径</param>
        /// <param name="TargetPath">目标文件夹路径</param>
        private void CopyDirectoryAndFiles(string SourcePath, string TargetPath)
        {
            //如果文件夹中不存在指定文件夹，那么创建文件夹
            if (!Directory.Exists(TargetPath))
            {
                Directory.CreateDirectory(TargetPath);
            }
            //如果文件夹存在的话，继续下一步操作
            if (Directory.Exists(TargetPath))
            {
                //遍历特定目录下的文件
                foreach (string file in Directory.GetFiles(SourcePath))
                {
                    // Each file is handled on its own: a parsing or copying failure is swallowed
                    // by the catch below and the loop moves to the next file.
                    try
                    {
                        string fname = Path.GetFileName(file);
                        string fpath = Path.GetDirectoryName(file);

                        DateTime dtime = _caseDate;  //文件时间
                        bool radar = false;  // named by its UTC date, read below

                        int len = fname.Length;
                        // The kind of file is chosen by name length: 12 characters for a cloud
                        // image such as 16033118.000, 14 for a field file, and over 20 for radar
                        // files in a radar folder.
                        if (len == 12)     //云图
                        {
                            dtime = DateTime.ParseExact(fname.Substring(0, 8), "yyMMddHH", CultureInfo.CurrentCulture);    //格式化数据中的，年，月，日，小时
                        }
                        else if (len == 14)    //EC场文件
                        {
                            // A 14-character name is kept only when its ten digits are followed by
                            // any character and then 000. For example, 1604071200.000 is kept,
                            // while 1604071200.003 is skipped and not copied.
                            Regex regex = new Regex(@"\d{10}.0{3}", RegexOptions.IgnoreCase);
                            if (!regex.IsMatch(fname))
                            {
                                continue;
                            }

                            dtime = DateTime.ParseExact(fname.Substring(0, 10), "yyMMddHHmm", CultureInfo.CurrentCulture);    //格式化数据中的，年，月，日，小时，分钟
                        }
                        else if (len > 20) //雷达图片文件
                        {
                            // A long name outside a radar folder is neither skipped nor dated: it
                            // keeps the case time and is renamed and rewritten like the others.
                            if (fpath.IndexOf("radar") != -1)
                            {
                                Regex reg = new Regex(@"\d{8}.\d{6}.*", RegexOptions.IgnoreCase);
                                if (!reg.IsMatch(fname))
                                {
                                    continue;
                                }

                                dtime = DateTime.ParseExact(fname.Substring(0, 15), "yyyyMMdd.HHmmss", CultureInfo.CurrentCulture);    //格式化数据中的
                                dtime = dtime.AddHours(8);  //北京时 8小时
                                radar = true;
                            }
                        }
                        else
                        {
                            // Names of any other length up to 20, apart from 12 and 14, are copied
                            // unchanged under their own name, overwriting the target.
                            File.Copy(file, Path.Combine(TargetPath, fname), true);
                            continue;
                        }

                        //修改文本数据
                        string newName = "";
                        // Years are added before days, so Feb 29 plus one year becomes Feb 28
                        // before the day shift is applied.
                        dtime = dtime.AddYears(_difYear);
                        dtime = dtime.AddDays(_difDay);
                        // The first eight characters of the name are replaced by the shifted
                        // yyMMddHH, or for radar by the shifted yyyyMMdd in UTC. Example:
                        // 16033118.000 becomes 17040318.000, 20160331.230000.00.19.731 becomes
                        // 20170403.230000.00.19.731.
                        newName = (radar ? dtime.AddHours(-8).ToString("yyyyMMdd") : dtime.ToString("yyMMddHH")) + fname.Substring(8, fname.Length - 8);
                        // CopyFile writes the file under the new name with its header rewritten to
                        // the shifted time dt.
                        CopyFile(file, TargetPath, newName, dtime);
                        UpdateLabellText(1, newName, "");
                    }
                    catch (Exception ex)
                    {
                    }
                }

                // Subfolders are handled after this folder's files, with the same shifting
                // applied.
                foreach (string folder in Directory.GetDirectories(SourcePath))
                {
                    CopyDirectoryAndFiles(folder, Path.Combine(TargetPath, Path.GetFileName(folder)));
                }
            }
        }

        /// <summary>
        /// Writes one file to destPath under destName with its dates replaced by dt. The lowercased
        /// source folder path selects satellite m13 handling, satellite awx handling, or reading
        /// the file as text; an error is recorded in _states.
        /// </summary>
        void CopyFile(string sourcrFileName, string destPath, string destName, DateTime dt)
        {
            string destFileName = Path.Combine(destPath, destName);

            FileStream fstream = null;
            StreamReader sr = null;
            BinaryReader br = null;
            try
            {
                fstream = new FileStream(sourcrFileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                string path = Path.GetDirectoryName(sourcrFileName).ToLower();
                //卫星数据用二进制处理

                if (path.IndexOf("satellite") > 0)
                {
                    br = new BinaryReader(fstream);
                    // A satellite path with neither m13 nor awx, or an m13 file whose first eleven
                    // bytes do not split into diamond and 13, produces no output file and no
                    // recorded error.
                    if (path.IndexOf("m13") > 0)
                    {
                        // The first eleven bytes are checked and then written back unchanged.
                        byte[] head = br.ReadBytes(11);
                        string str = System.Text.Encoding.Default.GetString(head);
                        var strs = str.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                        //只有满足以下条件，才能修改卫星云图文件信息
                        //1、文件头为：diamond 13
                        //2、路径含：m13
                        if (strs.Length == 2 && strs[0].ToLower() == "diamond" && strs[1] == "13")
                        {
                            // For dt 2017-04-03 18:00 the title is '
                            // 2017-04-03_18:00:00_satellite_image     ' (41 characters) and srel
                            // is '2017 04 03 18' (13 characters). Together they fill the 54 bytes
                            // between the head and offset 65, where the source resumes.
                            string title = dt.ToString(" yyyy-MM-dd_HH:00:00");
                            title += "_satellite_image     ";
                            string srel = dt.ToString("yyyy MM dd HH");
                            byte[] btitle = System.Text.Encoding.Default.GetBytes(title);
                            //将DateTime转为textformat.
                            byte[] brel = System.Text.Encoding.Default.GetBytes(srel);

                            fstream.Seek(65, SeekOrigin.Begin);
                            byte[] bdata = new byte[fstream.Length - 65];
                            br.Read(bdata, 0, bdata.Length);

                            // Closing the BinaryWriter also closes the FileStream it was created
                            // on.
                            BinaryWriter bw = new BinaryWriter(new FileStream(destFileName, FileMode.Create));
                            bw.Write(head);
                            bw.Write(btitle);
                            bw.Write(brel);
                            bw.Write(bdata);
                            bw.Close();
                        }
                    }
                    else if (path.IndexOf("awx") > 0)
                    {
                        //读文件头信息
                        byte[] head = br.ReadBytes(48);
                        //替换年月日时
                        DateTime d = dt.AddHours(-8);
                        fstream.Seek(58, SeekOrigin.Begin);
                        byte[] bdata = new byte[fstream.Length - 58];
                        br.Read(bdata, 0, bdata.Length);

                        BinaryWriter bw = new BinaryWriter(new FileStream(destFileName, FileMode.Create));
                        bw.Write(head);
                        bw.Write((short)d.Year);
                        bw.Write((short)d.Month);
                        bw.Write((short)d.Day);
                        bw.Write((short)d.Hour);
                        bw.Write((short)d.Minute);
                        bw.Write(bdata);
                        bw.Close();
                    }
                }
                else
                {
                    string fileinfo = "";
                    string begTime = "";

                    int diamondType = 0;
                    // Encoding.Default is used to read and to write, so text passes through the
                    // system code page.
                    sr = new StreamReader(fstream, System.Text.Encoding.Default);
                    fstream.Seek(0, SeekOrigin.Begin);
                    string strLine = sr.ReadLine();
                    // The first non-blank line must have exactly three space-separated fields with
                    // a numeric second field, or the file is marked failed. The third field is
                    // handed to GetFileInfo.
                    while (strLine != null)
                    {
                        if (strLine.Trim() == "")
                        {
                            strLine = sr.ReadLine();
                            continue;
                        }

                        string[] strs = strLine.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                        //第一行是文件头，3项组成，以空格分隔
                        if (strs.Length != 3)
                        {
                            throw new Exception("文件格式错误：" + sourcrFileName);
                        }
                        if (!int.TryParse(strs[1], out diamondType))
                        {
                            throw new Exception("文件格式错误：" + sourcrFileName);
                        }

                        fileinfo = GetFileInfo(diamondType, destPath, destName, strs[2], dt);
                        // The original third field is replaced by the title. Example: 'diamond 4
                        // 500hPa' in a high\height folder with dt 2017-04-03 08:00 becomes
                        // 'diamond 4 2017-04-03_08_高度场'.
                        fileinfo = strs[0] + " " + strs[1] + " " + fileinfo + "\r\n";
                        break;
                    }

                    strLine = sr.ReadLine();
                    // The next non-blank line must have at least four fields. Its first four
                    // become dt as yy MM dd HH and the rest are kept, so '16 03 31 08 500' becomes
                    // '17 04 03 08 500'. If the file ends after the header, begTime stays empty.
                    while (strLine != null)
                    {
                        if (strLine.Trim() == "")
                        {
                            strLine = sr.ReadLine();
                            continue;
                        }
                        //第二行前4项为时间，这里需替换dt
                        string[] strs = strLine.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                        if (strs.Length < 4)
                        {
                            throw new Exception("文件格式错误：" + sourcrFileName);
                        }
                        begTime = dt.ToString("yy MM dd HH");
                        for (int i = 4; i < strs.Length; i++)
                        {
                            begTime += " " + strs[i];
                        }
                        begTime += "\r\n";
                        break;
                    }

                    // Everything after the time line is copied as it is, but blank lines skipped
                    // before the header or the time line are dropped.
                    string otherinfo = sr.ReadToEnd();

                    // The target is overwritten; if an exception was thrown while reading, nothing
                    // is written.
                    StreamWriter sw = new StreamWriter(destFileName, false, System.Text.Encoding.Default);
                    sw.Write(fileinfo + begTime + otherinfo);
                    sw.Close();
                }
            }
            catch (Exception ex)
            {
                // This entry has no remote path, event or counter; only FileName and the exception
                // are read when the run ends.
                _states.Add(new FtpState { FileName = destName, LocalPath = destPath, OperationException = ex });
            }
            // A failing file is left out and reported at the end of the run. The streams are
            // closed here in either case.
            if (sr != null)
            {
                sr.Close();
            }
            if (br != null)
            {
                br.Close();
            }
            if (fstream != null)
            {
                fstream.Close();
            }
        }

        /// <summary>
        /// Builds a title from dt as yyyy-MM-dd_HH_ plus a label chosen by the lowercased
        /// destination path and the type number from the header. Example: a path ending
        /// surface\r6-p, type 4 and dt 2017-04-03 08:00 give 2017-04-03_08_6小时降雨量.
        /// </summary>
        private string GetFileInfo(int diamond, string path, string name, string sinfo, DateTime dt)
        {
            string title = dt.ToString("yyyy-MM-dd_HH_");

            path = path.ToLower();
            try
            {
                // The folder tests run in order and the first match wins. A path that matches none
                // of the four folders leaves only the date prefix.
                if (path.IndexOf("high") > 0)
                {
                    if (diamond == 2)
                    {
                        title += "高空填图";
                    }
                    else if (diamond == 5)
                    {
                        title += "TlogP图";
                    }
                    else if (diamond == 11)
                    {
                        title += "高空风场";
                    }
                    else if (diamond == 4)
                    {
                        // Type 4 in a high folder adds nothing when the path has neither height
                        // nor temper, so the title ends in an underscore.
                        if (path.IndexOf("height") > 0)
                        {
                            title += "高度场";
                        }
                        else if (path.IndexOf("temper") > 0)
                        {
                            title += "高空温度场";
                        }
                    }
                    else
                    {
                        title += name;
                    }
                }
                else if (path.IndexOf("surface") > 0)
                {
                    if (diamond == 1)
                    {
                        title += "地面填图";
                    }
                    else if (diamond == 11)
                    {
                        title += "地面风场";
                    }
                    else if (path.IndexOf("p0") > 0)
                    {
                        title += "海平面气压场";
                    }
                    else if (path.IndexOf("r24-8-p") > 0)
                    {
                        title += "08时24小时降雨量";
                    }
                    else if (path.IndexOf("r1-p") > 0)
                    {
                        title += "1小时降雨量";
                    }
                    else if (path.IndexOf("r3-p") > 0)
                    {
                        title += "3小时降雨量";
                    }
                    else if (path.IndexOf("r6-p") > 0)
                    {
                        title += "6小时降雨量";
                    }
                    else if (path.IndexOf("r12-p") > 0)
                    {
                        title += "12小时降雨量";
                    }
                    else if (path.IndexOf("tmax") > 0)
                    {
                        title += "最高气温";
                    }
                    else if (path.IndexOf("tmin") > 0)
                    {
                        title += "最低气温";
                    }
                    else
                    {
                        title += name;
                    }
                }
                else if (path.IndexOf("ec_thin") > 0)
                {
                    // For ec_thin the last three characters of the new name are followed by the
                    // part of the header field from its first underscore. Example: name
                    // 1704030800.024 and field 500hPa_height give 024_EC_thin_height.
                    int index = sinfo.IndexOf("_");
                    if (index > 0)
                    {
                        title += name.Substring(name.Length - 3) + "_EC_thin" + sinfo.Substring(index);
                    }
                    else
                    {
                        title += name.Substring(name.Length - 3);
                    }
                }
                else if (path.IndexOf("grapes") > 0)
                {
                    // grapes takes the field from its last underscore rather than its first.
                    int index = sinfo.LastIndexOf("_");
                    if (index > 0)
                    {
                        title += name.Substring(name.Length - 3) + "_grapes" + sinfo.Substring(index);
                    }
                    else
                    {
                        title += name.Substring(name.Length - 3);
                    }
                }
            }
            catch (Exception ex)
            {
                // Substring throws only for a name shorter than three characters; in that case the
                // name itself is appended.
                title += name;
            }
            return title;
        }

        /// <summary>
        /// Called from pool threads. Invoke moves the label update to the UI thread and blocks
        /// until it has run. Stage 1 adds a prefix for renamed files and passes an empty size.
        /// </summary>
        private void UpdateLabellText(int stage, string file, string size)
        {
            string prefix = "";
            if (stage == 1)
            {
                prefix = "修改文件时间：";
            }
            // Errors from Invoke, such as when the dialog's handle is gone, are ignored so that a
            // progress update never ends a worker.
            try
            {
                this.labFile.Invoke(
                    new EventHandler(delegate
                    {
                        this.labFile.Text = prefix + file;
                        this.labSize.Text = size;
                    }
                ));
            }
            catch (Exception ex)
            {

            }
        }

        private void FileCopyManager_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Closing is cancelled while a run is busy, including when the cancel button's
            // DialogResult tries to close a modal dialog.
            if (bBeasy)
            {
                MessageBox.Show("正在复制数据，不能退出程序!");
                e.Cancel = true;
            }
        }

        private void butKeepOnDown_Click(object sender, EventArgs e)
        {
            // Sets the current folder's event only when its counter already reads zero, which lets
            // a waiting DownLoadFile return.
            if (waitObject != null && filesLeft[0] == 0)
            {
                waitObject.Set();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the fixed-size dialog: the info label, a two-column table of file name and size,
        /// and three buttons. Only the start and continue buttons get click handlers; the cancel
        /// button closes through its DialogResult.
        /// </summary>
        private void InitializeComponent()
        {
            this.labInfo = new System.Windows.Forms.Label();
            this.butBeginDownLoad = new System.Windows.Forms.Button();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.labSize = new System.Windows.Forms.Label();
            this.labFile = new System.Windows.Forms.Label();
            this.button1 = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.butKeepOnDown = new System.Windows.Forms.Button();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // labInfo
            // 
            this.labInfo.AutoSize = true;
            this.labInfo.BackColor = System.Drawing.Color.White;
            this.labInfo.Font = new System.Drawing.Font("宋体", 10.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.labInfo.ForeColor = System.Drawing.Color.Black;
            this.labInfo.Location = new System.Drawing.Point(5, 10);
            this.labInfo.Name = "labInfo";
            this.labInfo.Size = new System.Drawing.Size(85, 19);
            this.labInfo.TabIndex = 0;
            this.labInfo.Text = "个例时间";
            // 
            // butBeginDownLoad
            // 
            this.butBeginDownLoad.BackColor = System.Drawing.Color.White;
            this.butBeginDownLoad.ForeColor = System.Drawing.Color.Black;
            this.butBeginDownLoad.Location = new System.Drawing.Point(77, 241);
            this.butBeginDownLoad.Name = "butBeginDownLoad";
            this.butBeginDownLoad.Size = new System.Drawing.Size(110, 35);
            this.butBeginDownLoad.TabIndex = 1;
            this.butBeginDownLoad.Text = "下载资料";
            this.butBeginDownLoad.UseVisualStyleBackColor = false;
            this.butBeginDownLoad.Click += new System.EventHandler(this.butBeginDownLoad_Click);
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.AutoSize = true;
            this.tableLayoutPanel1.BackColor = System.Drawing.Color.Transparent;
            this.tableLayoutPanel1.CellBorderStyle = System.Windows.Forms.TableLayoutPanelCellBorderStyle.OutsetPartial;
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 80F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 20F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.Controls.Add(this.label3, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.label2, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.labSize, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.labFile, 0, 1);
            this.tableLayoutPanel1.ForeColor = System.Drawing.Color.Black;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(1, 76);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 2;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.Size = new System.Drawing.Size(618, 108);
            this.tableLayoutPanel1.TabIndex = 2;
            // 
            // label3
            // 
            this.label3.BackColor = System.Drawing.Color.White;
            this.label3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label3.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label3.ForeColor = System.Drawing.Color.Black;
            this.label3.Location = new System.Drawing.Point(6, 3);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(481, 25);
            this.label3.TabIndex = 7;
            this.label3.Text = "文件名";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label2
            // 
            this.label2.BackColor = System.Drawing.Color.White;
            this.label2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label2.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label2.ForeColor = System.Drawing.Color.Black;
            this.label2.Location = new System.Drawing.Point(496, 3);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(116, 25);
            this.label2.TabIndex = 13;
            this.label2.Text = "文件大小";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // labSize
            // 
            this.labSize.BackColor = System.Drawing.Color.White;
            this.labSize.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labSize.Font = new System.Drawing.Font("宋体", 10.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.labSize.ForeColor = System.Drawing.Color.Black;
            this.labSize.Location = new System.Drawing.Point(496, 31);
            this.labSize.Name = "labSize";
            this.labSize.Size = new System.Drawing.Size(116, 74);
            this.labSize.TabIndex = 14;
            // 
            // labFile
            // 
            this.labFile.BackColor = System.Drawing.Color.White;
            this.labFile.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labFile.Font = new System.Drawing.Font("宋体", 10.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.labFile.ForeColor = System.Drawing.Color.Black;
            this.labFile.Location = new System.Drawing.Point(6, 31);
            this.labFile.Name = "labFile";
            this.labFile.Size = new System.Drawing.Size(481, 74);
            this.labFile.TabIndex = 8;
            // 
            // button1
            // 
            this.button1.BackColor = System.Drawing.Color.White;
            this.button1.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.button1.ForeColor = System.Drawing.Color.Black;
            this.button1.Location = new System.Drawing.Point(371, 241);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(110, 35);
            this.button1.TabIndex = 1;
            this.button1.Text = "取    消";
            this.button1.UseVisualStyleBackColor = false;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.BackColor = System.Drawing.Color.White;
            this.label1.Font = new System.Drawing.Font("宋体", 10.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label1.ForeColor = System.Drawing.Color.Black;
            this.label1.Location = new System.Drawing.Point(12, 200);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(325, 19);
            this.label1.TabIndex = 0;
            this.label1.Text = "下载数据需要20分钟左右，请稍候...";
            // 
            // butKeepOnDown
            // 
            this.butKeepOnDown.BackColor = System.Drawing.Color.White;
            this.butKeepOnDown.ForeColor = System.Drawing.Color.Black;
            this.butKeepOnDown.Location = new System.Drawing.Point(223, 241);
            this.butKeepOnDown.Name = "butKeepOnDown";
            this.butKeepOnDown.Size = new System.Drawing.Size(110, 35);
            this.butKeepOnDown.TabIndex = 1;
            this.butKeepOnDown.Text = "继续下载";
            this.butKeepOnDown.UseVisualStyleBackColor = false;
            this.butKeepOnDown.Click += new System.EventHandler(this.butKeepOnDown_Click);
            // 
            // FileCopyManager
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(619, 282);
            this.Controls.Add(this.tableLayoutPanel1);
            this.Controls.Add(this.butKeepOnDown);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.butBeginDownLoad);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.labInfo);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FileCopyManager";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "个例资料下载";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FileCopyManager_FormClosing);
            this.Load += new System.EventHandler(this.FileCopyProgress_Load);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// 线程间传递下载信息的状态对象
        /// </summary>
        public class FtpState
        {
            private ManualResetEvent wait;
            private string fileName;
            private string remotePath;
            private string localPath;
            /// <summary>
            /// Set when a download or rewrite fails; ThreadCopyFile reports the first state that
            /// has one.
            /// </summary>
            private Exception operationException;
            private string status;
            /// <summary>
            /// A one-element array, so that every state of a folder refers to the same counter and
            /// Interlocked.Decrement can change it through the array element.
            /// </summary>
            private int[] filesLeft;

            public FtpState()
            {
            }

            /// <summary>
            /// The event shared by all states of one folder; the worker that brings the counter to
            /// zero sets it.
            /// </summary>
            public ManualResetEvent OperationComplete
            {
                get { return wait; }
                set { wait = value; }
            }

            public string RemotePath
            {
                get { return remotePath; }
                set { remotePath = value; }
            }

            public string LocalPath
            {
                get { return localPath; }
                set { localPath = value; }
            }

            public string FileName
            {
                get { return fileName; }
                set { fileName = value; }
            }

            public Exception OperationException
            {
                get { return operationException; }
                set { operationException = value; }
            }

            public string StatusDescription
            {
                get { return status; }
                set { status = value; }
            }

            public int[] FilesLeft
            {
                get { return filesLeft; }
                set { filesLeft = value; }
            }
        }
    }
}
