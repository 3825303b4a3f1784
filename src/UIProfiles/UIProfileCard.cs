/*
 * Fills a profile card's sex label and icon, birthday text, location and description from
 * ProfileCardData. That class holds the values with defaults and offers a field-by-field copy.
 */
using UnityEngine;

namespace UIProfiles
{
	public class ProfileCard : MonoBehaviour 
	{
		public UILabel lblSex;
		public UISprite spSex;
		public GameObject defaultSex;
		public UIInput birthday;
		public UIInput location;
		public UIInput desc;
		
		public void UpdateShow(ProfileCardData data)
		{
			if(data.hasProfileData)
			{
				// Sex 1 is shown as male and any other value as female. The sprite name embeds the
				// number.
				lblSex.text = data.sex == 1 ? StringsMgr.GetString("G_SEX_MALE") : StringsMgr.GetString("G_SEX_FEMALE");
                spSex.spriteName = string.Format("sex_{0}", data.sex);
				birthday.value = string.Format("{0}{1}{2}{3}{4}{5}", 
					data.year, StringsMgr.GetString("C_STR_TIMEDESC_YEAR"),
					data.month, StringsMgr.GetString("C_STR_TIMEDESC_MONTH"),
					data.day, StringsMgr.GetString("C_STR_DAY"));

				uint[] cityIdAry = UIProfileHelper.ParseCityCode(data.cityCode);

				desc.value = data.descContent;

				// A province equal to the default leaves the location empty. Otherwise the
				// province and city names are joined by a space.
				if(cityIdAry[0] == UIProfileHelper.GetDefaultProvince())
				{
					location.value = string.Empty;
				}
				else
				{
					location.value = string.Format("{0} {1}", 
						UIProfileHelper.GetProvinceName(cityIdAry[0]), 
						UIProfileHelper.GetCityName(cityIdAry[0], cityIdAry[1]));
				}
			}
			else
			{
				// Without profile data the three inputs are cleared, while the sex label keeps its
				// previous text.
				birthday.value = location.value = desc.value = string.Empty;
			}


			// Runs in both branches: sex 0 shows the default placeholder instead of the icon.
			bool hasSex = data.sex != 0;
			defaultSex.SetActive(!hasSex);
			spSex.gameObject.SetActive(hasSex);
		}
	}

	public class ProfileCardData
	{
		public bool hasProfileData;
		public string playerName;
		public string descContent;
		public int year;
		public int month;
		public int day;
		public uint sex;
		public uint cityCode;
		public uint provinceId;
		public uint cityId;
		public string customTitle;
		public ProfileCardData()
		{
			hasProfileData = false;
			playerName = descContent = customTitle = string.Empty;
			sex = cityCode = 0;
			// Birthday fields start at 1 and cityId at 100.
			year = month = day = 1;
			cityId = 100;
		}

		/// <summary>
		/// 深拷贝
		/// </summary>
		/// <param name="fromData"></param>
		public void CopyFrom(ProfileCardData fromData)
		{
			hasProfileData = fromData.hasProfileData;
			playerName = fromData.playerName;
			descContent = fromData.descContent;
			year =  fromData.year;
			month = fromData.month;
			day = fromData.day;
			sex = fromData.sex;
			cityCode = fromData.cityCode;
			provinceId = fromData.provinceId;
			cityId = fromData.cityId;
			customTitle = fromData.customTitle;

		}
	}
}
