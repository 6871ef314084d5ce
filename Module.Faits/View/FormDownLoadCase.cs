/*
 * Implements a dialog that copies a folder tree from an FTP server into a local folder named after
 * the case date. The download button starts the walk on a pool thread. The walk goes depth first,
 * handling each folder's subfolders before its files, and skips radar subfolders that do not match
 * RadarID. Each folder's files are fetched in parallel, one pool work item and FTP client per
 * file, sharing one event and one counter that the last finisher signals, while the walking thread
 * waits on that event. Per-file errors stay on the FtpState objects, and the first one is reported
 * when the walk ends; closing the dialog is refused while the download flag is set.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Net;
using System.Threading;
using System.Windows.Forms;
using DevComponents.DotNetBar.Metro;
using FluentFTP;
using Module.Faits.Model;

namespace Module.Faits.View
{
    public class FormDownLoadCase : MetroForm
    {
        private string _ip = "";
        /// <summary>
        /// Set on the UI thread when the download starts; cleared on a pool thread when the walk
        /// ends or throws.
        /// </summary>
        private bool _isDownLoading;
        private string _pwd = "";
        private string _radarID = "";
        private string _sourPath = "";
        private string _destPath = "";
        private string _user = "";
        // Files of the folder being waited for not yet ended; each folder's states share their own.
        private int[] filesLeft = new int[1];
        /// <summary>
        /// Event of the folder whose files are being waited for; null when no such wait is in
        /// progress, which disables the continue button.
        /// </summary>
        private ManualResetEvent waitObject;
        // Every file queued in this run, with its error if it failed.
        private List<FtpState> _states = new List<FtpState>();

        private System.ComponentModel.IContainer components;
        private Label labCaseDate;
        private Button butOK;
        private Button butCancel;
        private TableLayoutPanel tableLayoutPanel1;
        private Label labFile;
        private Button butKeepOnDown;

        public FormDownLoadCase(string ip, string user, string pwd, string soupath, string dstpath, string sdate)
        {
            InitializeComponent();
            _ip = ip;
            _user = user;
            _pwd = pwd;
            _sourPath = soupath;
            // Keeps the first eight characters of sdate, so a shorter sdate throws here; dstpath
            // is joined by plain concatenation, so it needs a trailing separator for the date
            // folder to sit inside it.
            _destPath = dstpath + sdate.Substring(0, 8);
            labCaseDate.Text = "强对流个例时间：" + sdate.Substring(0, 8);
        }

        /// <summary>
        /// Write-only; must be set before the download starts because DownLoadFile reads it to
        /// filter radar subfolders.
        /// </summary>
        public string RadarID
        {
            set => _radarID = value;
        }

        private void UpdateLabellText(string file)
        {
            try
            {
                // Invoke marshals the text change onto the UI thread; any exception, for example
                // once the form's handle is gone, is swallowed so a worker never fails on a label
                // update.
                labFile.Invoke(new EventHandler(delegate { labFile.Text = file; }));
            }
            catch (Exception)
            {
            }
        }

        private void FormDownLoadCase_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (_isDownLoading)
            {
                MessageBox.Show(@"正在下载资料...");
                // Keeps the form open, including when the exit button's Cancel result tries to
                // close it, until the flag is cleared.
                e.Cancel = true;
            }
        }

        private void butOK_Click(object sender, EventArgs e)
        {
            _isDownLoading = true;
            butOK.Enabled = false;
            // BeginInvoke runs the copy on a pool thread so the dialog keeps responding while it
            // waits; a copy that throws is reported and the dialog may be closed.
            var ac = new Action<string, string>(ThreadCopyFile);
            ac.BeginInvoke(_sourPath, _destPath, ar =>
            {
                try
                {
                    ac.EndInvoke(ar);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(@"下载失败：" + ex.Message);
                    _isDownLoading = false;
                }
            }, null);
        }

        private void ThreadCopyFile(string souPath, string tarPath)
        {
            DownLoadFile(_sourPath, tarPath);
            // Find returns the first failed state in queue order, so only one error is shown even
            // if several files failed.
            var failed = _states.Find(s => s.OperationException != null);
            MessageBox.Show(failed == null ? @"下载完成!" : @"下载失败：" + failed.FileName + "\r\n" + failed.OperationException.Message);
            _isDownLoading = false;
        }

        private void DownLoadFile(string souPath, string tarPath)
        {
            // A null listing ends this branch without creating the local folder.
            var items = FtpReader.ListFilesAndDirectories(_ip, _user, _pwd, souPath);
            if (items == null) return;
            if (!System.IO.Directory.Exists(tarPath)) System.IO.Directory.CreateDirectory(tarPath);
            foreach (var item in items)
                if (item.Type != FtpFileSystemObjectType.File)
                {
                    if (!IsPlainName(item.Name)) continue;
                    var sname = item.FullName;
                    var tname = System.IO.Path.Combine(tarPath, System.IO.Path.GetFileName(item.Name));
                    // Skips radar subfolders other than the one for this radar: with RadarID
                    // "Z9010", "/data/radar/Z9010" contains the ID and is entered, while
                    // "/data/radar/Z9200" gives -1 and is skipped. A folder named exactly "radar"
                    // always passes.
                    if (sname.IndexOf("radar") > 0 && item.Name != "radar" && (sname.IndexOf(_radarID) < 1)) continue;
                    // The recursion returns only after that subtree's file waits end, so folders
                    // are fetched one at a time.
                    DownLoadFile(sname, tname);
                }

            var fileNames = new List<string>();
            foreach (var item in items)
                if (item.Type != FtpFileSystemObjectType.Directory && IsPlainName(item.Name))
                    fileNames.Add(item.Name);
            if (fileNames.Count > 0)
            {
                waitObject = new ManualResetEvent(false);
                var fileCount = fileNames.Count;
                // A fresh one-element array per folder, so late workers from an earlier folder
                // that timed out decrement their own counter and not this one.
                filesLeft = new[] { fileCount };
                // Thread pool limits are process-wide and are reset for every folder that has
                // files.
                ThreadPool.SetMinThreads(1, 1);
                ThreadPool.SetMaxThreads(500, 500);
                for (var i = 0; i < fileCount; i++)
                {
                    var state = new FtpState();
                    state.RemotePath = souPath;
                    state.LocalPath = tarPath;
                    state.FileName = fileNames[i];
                    state.OperationComplete = waitObject;
                    state.FilesLeft = filesLeft;
                    _states.Add(state);
                    ThreadPool.QueueUserWorkItem(DownLoadFiles, state);
                }

                fileNames.Clear();
                // Waits at most 180000 ms; after a timeout the walk continues while unfinished
                // workers keep running and still record their errors in _states.
                waitObject.WaitOne(180000, false);
                waitObject = null;
            }
        }

        /// <summary>
        /// Rejects empty names and the "." and ".." entries some listings return, which would
        /// otherwise recurse into the same or parent folder.
        /// </summary>
        private static bool IsPlainName(string name)
        {
            var n = System.IO.Path.GetFileName(name);
            return !string.IsNullOrEmpty(n) && n != "." && n != "..";
        }

        private void BeginDownLoadFiles(string remotePath, string localPath, string[] files)
        {
            // Same fan-out as DownLoadFile, but its states are not added to _states, and it waits
            // with no time limit.
            var waitObject = new ManualResetEvent(false);
            var fileCount = files.Length;
            var filesLeft = new[] { fileCount };
            ThreadPool.SetMinThreads(1, 1);
            ThreadPool.SetMaxThreads(10, 10);
            for (var i = 0; i < fileCount; i++)
            {
                var state = new FtpState();
                state.RemotePath = remotePath;
                state.LocalPath = localPath;
                state.FileName = files[i];
                state.OperationComplete = waitObject;
                state.FilesLeft = filesLeft;
                ThreadPool.QueueUserWorkItem(DownLoadFiles, state);
            }

            waitObject.WaitOne(-1, true);
        }

        /// <summary>
        /// One work item per file, each with its own FTP client; FilesLeft counts the files of its
        /// folder not yet ended.
        /// </summary>
        private void DownLoadFiles(object obj)
        {
            // Each work item owns its client, so no FTP connection is shared between threads.
            var state = (FtpState) obj;
            var client = new FluentFTP.FtpClient();
            var localName = System.IO.Path.Combine(state.LocalPath, System.IO.Path.GetFileName(state.FileName));
            var romoteName = System.IO.Path.Combine(state.RemotePath, state.FileName);
            UpdateLabellText(localName);
            client.Host = "ftp://" + _ip;
            try
            {
                client.Credentials = new NetworkCredential(_user, _pwd);
                byte[] bytes;
                // Reads the whole remote file into memory from the start before anything is
                // written; if the download throws, no local file is created.
                client.Download(out bytes, romoteName, 0);
                // FileMode.Create overwrites an existing local file of the same name.
                using (var fs = new System.IO.FileStream(localName, System.IO.FileMode.Create,
                    System.IO.FileAccess.ReadWrite, System.IO.FileShare.ReadWrite))
                {
                    fs.Write(bytes, 0, bytes.Length);
                    fs.Close();
                }
            }
            catch (Exception ex)
            {
                state.OperationException = ex;
            }

            client.Disconnect();
            client.Dispose();
            // Runs whether or not the copy failed, so the counter reaches zero once every file of
            // the folder has ended. With three files the counter goes 3→2→1→0, and only the worker
            // that reaches 0 sets the event.
            if (Interlocked.Decrement(ref state.FilesLeft[0]) == 0) state.OperationComplete.Set();
        }

        /// <summary>
        /// Per-file work item passed through the thread pool; the error is written by the worker
        /// and read after the wait.
        /// </summary>
        public class FtpState
        {
            private ManualResetEvent wait;
            private string fileName;
            private string remotePath;
            private string localPath;
            private Exception operationException;
            private int[] filesLeft;

            public FtpState()
            {
            }

            public ManualResetEvent OperationComplete
            {
                get => wait;
                set => wait = value;
            }

            public string RemotePath
            {
                get => remotePath;
                set => remotePath = value;
            }

            public string LocalPath
            {
                get => localPath;
                set => localPath = value;
            }

            public string FileName
            {
                get => fileName;
                set => fileName = value;
            }

            public Exception OperationException
            {
                get => operationException;
                set => operationException = value;
            }

            /// <summary>
            /// An array rather than an int so that all states of one folder share one cell that
            /// Interlocked can decrement by reference.
            /// </summary>
            public int[] FilesLeft
            {
                get => filesLeft;
                set => filesLeft = value;
            }
        }

        private void butKeepOnDown_Click(object sender, EventArgs e)
        {
            // Acts only while a folder wait is in progress and that folder's counter has reached
            // zero, releasing the waiting walk.
            if (waitObject != null)
                if (filesLeft[0] == 0)
                {
                    waitObject.Set();
                }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null) components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Three buttons sit below a one-cell panel whose label shows the file being fetched; only
        /// download and continue have click handlers, while exit closes through its Cancel dialog
        /// result.
        /// </summary>
        private void InitializeComponent()
        {
            labCaseDate = new Label();
            butOK = new Button();
            butCancel = new Button();
            tableLayoutPanel1 = new TableLayoutPanel();
            labFile = new Label();
            butKeepOnDown = new Button();
            tableLayoutPanel1.SuspendLayout();
            SuspendLayout();
            // 
            // labCaseDate
            // 
            labCaseDate.AutoSize = true;
            labCaseDate.BackColor = Color.White;
            labCaseDate.ForeColor = Color.Black;
            labCaseDate.Location = new Point(17, 10);
            labCaseDate.Name = "labCaseDate";
            labCaseDate.Size = new Size(0, 15);
            labCaseDate.TabIndex = 0;
            // 
            // butOK
            // 
            butOK.BackColor = Color.White;
            butOK.ForeColor = Color.Black;
            butOK.Location = new Point(20, 175);
            butOK.Name = "butOK";
            butOK.Size = new Size(108, 44);
            butOK.TabIndex = 0;
            butOK.Text = "下  载";
            butOK.UseVisualStyleBackColor = false;
            butOK.Click += butOK_Click;
            // 
            // butCancel
            // 
            butCancel.BackColor = Color.White;
            butCancel.DialogResult = DialogResult.Cancel;
            butCancel.ForeColor = Color.Black;
            butCancel.Location = new Point(280, 175);
            butCancel.Name = "butCancel";
            butCancel.Size = new Size(108, 44);
            butCancel.TabIndex = 2;
            butCancel.Text = "退  出";
            butCancel.UseVisualStyleBackColor = false;
            // 
            // tableLayoutPanel1
            // 
            tableLayoutPanel1.BackColor = Color.FromArgb(211, 211, 211);
            tableLayoutPanel1.ColumnCount = 1;
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            tableLayoutPanel1.Controls.Add(labFile, 0, 0);
            tableLayoutPanel1.ForeColor = Color.Black;
            tableLayoutPanel1.Location = new Point(12, 58);
            tableLayoutPanel1.Name = "tableLayoutPanel1";
            tableLayoutPanel1.RowCount = 1;
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
            tableLayoutPanel1.Size = new Size(403, 72);
            tableLayoutPanel1.TabIndex = 2;
            // 
            // labFile
            // 
            labFile.BackColor = Color.White;
            labFile.Dock = DockStyle.Fill;
            labFile.ForeColor = Color.Black;
            labFile.Location = new Point(3, 0);
            labFile.Name = "labFile";
            labFile.Size = new Size(397, 72);
            labFile.TabIndex = 1;
            // 
            // butKeepOnDown
            // 
            butKeepOnDown.BackColor = Color.White;
            butKeepOnDown.ForeColor = Color.Black;
            butKeepOnDown.Location = new Point(150, 175);
            butKeepOnDown.Name = "butKeepOnDown";
            butKeepOnDown.Size = new Size(108, 44);
            butKeepOnDown.TabIndex = 1;
            butKeepOnDown.Text = "继续下载";
            butKeepOnDown.UseVisualStyleBackColor = false;
            butKeepOnDown.Click += butKeepOnDown_Click;
            // 
            // FormDownLoadCase
            // 
            AutoScaleDimensions = new SizeF(8F, 15F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(427, 236);
            Controls.Add(tableLayoutPanel1);
            Controls.Add(butKeepOnDown);
            Controls.Add(butCancel);
            Controls.Add(butOK);
            Controls.Add(labCaseDate);
            DoubleBuffered = true;
            ForeColor = Color.Black;
            FormBorderStyle = FormBorderStyle.FixedSingle;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "FormDownLoadCase";
            ShowIcon = false;
            ShowInTaskbar = false;
            Text = "下载强对流个例";
            FormClosing += FormDownLoadCase_FormClosing;
            tableLayoutPanel1.ResumeLayout(false);
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
