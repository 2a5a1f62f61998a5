/*
 * Describes a product event for a project: the base fields, project id and file size as in
 * CommandEventData, plus product class, manufacturer and product code. All are unchecked strings,
 * and like every BaseData subtype it is sent under MCBRXProject or MCACAProject according to
 * Platform.
 */
namespace AlbeTor.Telemetry.McacaProject
{
    class ProductEventData : BaseData
    {
        private string p_ProjectID;

        public string ProjectID
        {
            get { return p_ProjectID; }
            set { p_ProjectID = value; }
        }
        private string p_ProjectFileSize;

        public string ProjectFileSize
        {
            get { return p_ProjectFileSize; }
            set { p_ProjectFileSize = value; }
        }
        private string p_ProductClass;

        public string ProductClass
        {
            get { return p_ProductClass; }
            set { p_ProductClass = value; }
        }
        private string p_Manufacturer;

        public string Manufacturer
        {
            get { return p_Manufacturer; }
            set { p_Manufacturer = value; }
        }
        private string p_ProductCode;

        public string ProductCode
        {
            get { return p_ProductCode; }
            set { p_ProductCode = value; }
        }
    }
}
