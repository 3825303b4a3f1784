/*
 * Region levels numbered 0 to 5. Apart from 0, which marks an unknown level, a higher value means
 * a smaller area.
 */
namespace YIMEngine
{

    #region Enum DistrictLevel

    public enum DistrictLevel
    {
        /** 未知区域类型 */
        DISTRICT_UNKNOW,
        /** 国家级区域类型 */
        DISTRICT_COUNTRY,
        /** 省级区域类型 */
        DISTRICT_PROVINCE,
        /** 市级区域类型 */
        DISTRICT_CITY,
        /** 区/县级区域类型 */
        DISTRICT_COUNTY,
        /** 街道级区域类型 */
        DISTRICT_STREET
    };

    #endregion Enum DistrictLevel
}
