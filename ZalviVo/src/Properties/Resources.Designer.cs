namespace ZalviVo.Properties {
    /// <summary>
    ///   一個強類型的資源類別，用於查詢當地語系化字串等等。
    /// </summary>
    // 這個類別是自動產生的，是利用 StronglyTypedResourceBuilder
    // 類別透過類似 ResGen 或 Visual Studio 的工具來建立。
    // 若要加入或移除成員，請編輯您的 .ResX 檔，然後重新執行 ResGen
    // (利用 /str 選項)，或重建您的 VS 專案。
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        /// <summary>
        ///   傳回這個類別使用的快取 ResourceManager 執行個體。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ZalviVo.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   覆寫目前執行緒的 CurrentUICulture 屬性，對象
        ///   使用這個強類型的資源類別的資源查閱。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   查詢類似 {0} 遭遇錯誤的資料號碼
        /// </summary>
        internal static string ErrADDataNum {
            get {
                return ResourceManager.GetString("ErrADDataNum", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查詢類似 {0} 遭遇錯誤的資料號碼, 此資料將被略過
        /// </summary>
        internal static string ErrADDataNum2 {
            get {
                return ResourceManager.GetString("ErrADDataNum2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查詢類似 {0} 通道是非使用通道, 錯誤指令 {1}
        /// </summary>
        internal static string ErrChSetting {
            get {
                return ResourceManager.GetString("ErrChSetting", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查詢類似 {0} 指令時, 收到 {1} 回應
        /// </summary>
        internal static string ErrCommand {
            get {
                return ResourceManager.GetString("ErrCommand", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查詢類似 無法與測量器 [{0}] 取得連線
        /// </summary>
        internal static string ErrConnect {
            get {
                return ResourceManager.GetString("ErrConnect", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查詢類似 {0} 函數遭遇錯誤
        /// </summary>
        internal static string ErrFunction {
            get {
                return ResourceManager.GetString("ErrFunction", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查詢類似 {0} 通道電壓, 溫度以外的計測單位被設定, 錯誤設定 {1}
        /// </summary>
        internal static string ErrMeasUnit {
            get {
                return ResourceManager.GetString("ErrMeasUnit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查詢類似 {0} 斷開中
        /// </summary>
        internal static string ErrNotConnectProcess {
            get {
                return ResourceManager.GetString("ErrNotConnectProcess", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查詢類似 {0} 遭遇錯誤的預數據號碼
        /// </summary>
        internal static string ErrPreDataNum {
            get {
                return ResourceManager.GetString("ErrPreDataNum", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查詢類似 {0}({1}) 通道的警報單位被指定的溫度類型, 錯誤設定 {2}
        /// </summary>
        internal static string ErrResFormat {
            get {
                return ResourceManager.GetString("ErrResFormat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查詢類似 原因未明
        /// </summary>
        internal static string ErrUnknown {
            get {
                return ResourceManager.GetString("ErrUnknown", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查詢類似 USB 遭遇錯誤的結果
        /// </summary>
        internal static string ErrUsbResult {
            get {
                return ResourceManager.GetString("ErrUsbResult", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查詢類似 USB-506 遭遇錯誤的序號
        /// </summary>
        internal static string ErrUsbSerial {
            get {
                return ResourceManager.GetString("ErrUsbSerial", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查詢類似 {0} 以外的測量器被選擇
        /// </summary>
        internal static string ErrUseMeter {
            get {
                return ResourceManager.GetString("ErrUseMeter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查詢類似 数据号码
        /// </summary>
        internal static string StrDataNo {
            get {
                return ResourceManager.GetString("StrDataNo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查詢類似 外部通道
        /// </summary>
        internal static string StrExtCh {
            get {
                return ResourceManager.GetString("StrExtCh", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查詢類似 主通道
        /// </summary>
        internal static string StrMainCh {
            get {
                return ResourceManager.GetString("StrMainCh", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查詢類似 子通道
        /// </summary>
        internal static string StrSubCh {
            get {
                return ResourceManager.GetString("StrSubCh", resourceCulture);
            }
        }
    }
}
