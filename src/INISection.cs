namespace lorrevia.com.Bridge.Common
{
    /// <summary>
    /// ＩＮＩファイルのセクションと、その値です。
    /// </summary>
    public class INISection
    {
        /// <summary>
        /// 値です。無い場合は空文字列です。
        /// </summary>
        public string SingleValue { get; private set; } = string.Empty;

        /// <summary>
        /// 値を bool で返します。無い、または解釈できない場合は既定値です。
        /// </summary>
        public bool GetBoolSingleValue(bool inDefault)
        {
            bool result;
            return bool.TryParse(SingleValue, out result) ? result : inDefault;
        }

        /// <summary>
        /// 値を int で返します。無い、または解釈できない場合は既定値です。
        /// </summary>
        public int GetIntSingleValue(int inDefault)
        {
            int result;
            return int.TryParse(SingleValue, out result) ? result : inDefault;
        }

        /// <summary>
        /// bool の値を設定します。
        /// </summary>
        public void SetBoolSingleValue(bool inValue)
        {
            SingleValue = inValue.ToString();
        }

        /// <summary>
        /// int の値を設定します。
        /// </summary>
        public void SetIntSingleValue(int inValue)
        {
            SingleValue = inValue.ToString();
        }

        /// <summary>
        /// 文字列の値を設定します。
        /// </summary>
        public void SetStringSingleValue(string inValue)
        {
            SingleValue = inValue;
        }
    }
}
