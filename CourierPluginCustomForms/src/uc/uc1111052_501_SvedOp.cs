/*
 * Sets up the subdivision panel built in InitializeComponent: it binds the fill-from-reference
 * button to its fields and preselects a message type.
 */
using System;

namespace CourierPluginCustomForms.uc
{
    public partial class uc1111052_501_SvedOp : Courier.NET.VisualComponents.CourierUserControl
    {
        public uc1111052_501_SvedOp()
        {
            InitializeComponent();
            // Each "name=path" pair, separated by semicolons, pairs a field name such as tbKpp
            // with a reference column such as КПП.
            referenceFillerBtn_SvedOP.RefColumns = "tbNaimOp=Наименование ОП;tbKpp=КПП;index=Адрес/Index;region=Адрес/RegionCode;district=Адрес/District;districtSuffix=Адрес/DistrictType;cityPicker=Адрес/City;city2=Адрес/Locality;city2Suffix=Адрес/LocalityType;street=Адрес/Street;streetSuffix=Адрес/StreetType;flat=Адрес/Apartment;house=Адрес/House;corps=Адрес/Corp";
            // Preselects "филиал|1" so the required combo box starts with a value.
            cbPrSoobsh.SelectedIndex = 0;
        }

        private void address1_Load(object sender, EventArgs e)
        {
        }
    }
}
