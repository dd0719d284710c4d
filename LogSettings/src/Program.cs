/*
 * Entry point of the settings application. It configures log4net and exits at once if another
 * instance already holds a mutex named after the assembly. It then parses "/switch value"
 * arguments, applies an optional UI culture, and checks the registry for a .NET Framework 4
 * release. If the check passes, it runs FormAdminConfigSettings; otherwise it shows an error and
 * quits.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;
using log4net;
using log4net.Config;
using log4net.ObjectRenderer;
using System.Threading;
using System.Globalization;
using LogSettings.Resources;
using Microsoft.Win32;

namespace LogSettings
{

    static class Program
    {
        /// <summary>
        /// Shared logger, internal so other classes in the assembly can write to the same log.
        /// </summary>
        internal static ILog logger = LogManager.GetLogger("LogSettings.log");

        /// <summary>
        /// 多重起動防止のMutexオブジェクト
        /// </summary>
        private static Mutex mutex = null;

        /// <summary>引数のスイッチ文字</summary>
        private const string SWITCH_CH = "/";


        /// <summary>
        /// アプリケーションのメイン エントリ ポイントです。
        /// </summary>
        [STAThread]
        static void Main(string[] argstr)
        {
            logger.Debug("LogSettings app start.");

            // Log4netの設定
            XmlConfigurator.Configure();

            #region 実行
            Assembly thisprog = Assembly.GetExecutingAssembly();
            string progname = thisprog.GetName().Name;
            // The mutex is created as owned. bCreated is false when another process already
            // created a mutex with this name. The mutex is kept in a static field so it stays
            // referenced while the application runs.
            mutex = new Mutex(true, progname, out bool bCreated);
            if (!bCreated)       // 同じプログラムが起動済みの場合
            {
                return;          // 終了
            }

            #region 引数
            Dictionary<string, string[]> param = processArgs(argstr);
            #endregion

            ChangeUICulture(param);
            // Application.CurrentCulture set by ChangeUICulture is copied to the UI culture, so
            // resource strings load in the requested language.
            Thread.CurrentThread.CurrentUICulture = Thread.CurrentThread.CurrentCulture;

            // If the check fails, the error is shown and Main returns without starting the form.
            if (!IsDotNetFrameworkInstalled())
            {
                if (System.Globalization.CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft)
                {
                    MessageBox.Show(StringResources.msg_invalid_dotnetframework, StringResources.dlg_name, MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign | MessageBoxOptions.RtlReading);
                }
                else
                {
                    MessageBox.Show(StringResources.msg_invalid_dotnetframework, StringResources.dlg_name, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }

                return;

            }
            else
            {
                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);
                Application.Run(new FormAdminConfigSettings());
            }
            #endregion

        }

        /// <summary>
        /// Reads Release from the 32-bit registry view and returns true only when it is at least
        /// 528040.
        /// </summary>
        private static bool IsDotNetFrameworkInstalled()
        {
            try
            {
                using (RegistryKey rk = Microsoft.Win32.RegistryKey.OpenBaseKey(Microsoft.Win32.RegistryHive.LocalMachine, Microsoft.Win32.RegistryView.Registry32))
                using (RegistryKey rsk = rk.OpenSubKey(@"SOFTWARE\Microsoft\NET Framework Setup\NDP\v4\Full\"))
                {
                    // A missing Release value converts to 0, so the check returns false. A missing
                    // subkey gives a null rsk, and the resulting exception is caught, which also
                    // returns false.
                    int release = Convert.ToInt32(rsk.GetValue("Release"));
                    if (release >= 528040)
                        return true;
                    else
                        return false;
                }
            }
            catch (Exception)
            {
                return false;

            }
        }

        /// <summary>
        /// Only the first value of "uiculture" is used. An unknown culture name or an empty value
        /// array throws, the exception is caught, and the culture stays as it was.
        /// </summary>
        private static void ChangeUICulture(Dictionary<string, string[]> args)
        {
            // UIカルチャの変更（/uiculture ja-JP）
            if (args.ContainsKey("uiculture"))
            {
                string[] values = args["uiculture"];
                try
                {
                    System.Windows.Forms.Application.CurrentCulture = new CultureInfo(values[0].Trim());
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// 引数をスイッチと引数部分に分けてディクショナリとして返す
        /// </summary>
        static Dictionary<string, string[]> processArgs(string[] args)
        {
            // Trace: "/uiculture ja-JP /x a a /uiculture en-US" gives x=["a"], with the repeated
            // "a" dropped, and uiculture=["en-US","ja-JP"]. The later switch's values come first,
            // so ChangeUICulture uses en-US. Keys are case-sensitive.
            Dictionary<string, string[]> ret = new Dictionary<string, string[]>();
            try
            {
                if (args != null && args.Length > 0)
                {
                    List<string> values = new List<string>();
                    string key = null;
                    foreach (string arg in args)
                    {
                        // Arguments that come before the first switch are collected but never
                        // saved, because key is still null when that switch clears the list.
                        if (arg.StartsWith(SWITCH_CH))                  // 「/」始まりならスイッチの始まりと判定
                        {
                            // 前回までのデータを保存
                            if (!string.IsNullOrEmpty(key))
                            {
                                // A repeated switch merges its earlier values after the new ones.
                                // The duplicate check below does not apply to these merged values.
                                if (ret.ContainsKey(key))
                                {
                                    string[] tmp = ret[key];
                                    values.AddRange(tmp);
                                }
                                ret[key] = values.ToArray();
                            }

                            // 次のスイッチの準備
                            key = arg.Substring(SWITCH_CH.Length);
                            values.Clear();
                        }
                        else
                        {
                            // Duplicates are dropped only within a single switch's run of values.
                            if (!values.Contains(arg))
                            {
                                values.Add(arg);
                            }
                        }
                    }

                    // 最後のデータを保存
                    if (!string.IsNullOrEmpty(key))
                    {
                        // Saves the values of the last switch, since no further "/" argument comes
                        // to trigger the save.
                        if (ret.ContainsKey(key))
                        {
                            string[] tmp = ret[key];
                            values.AddRange(tmp);
                        }
                        ret[key] = values.ToArray();
                    }
                }
            }
            catch (Exception)
            {
            }
            // Any exception during parsing is swallowed, and the entries saved so far are
            // returned.
            return ret;
        }

    }
}
