/*
 * Builds the world map by cloning the city template under the container once for each CityData in
 * the map manager's list.
 */
using UnityEngine;

public class ReallyWorldMap : MonoBehaviour
{
    public GameObject CityTemplate;

    public GameObject CityContainer;

    public bool worldMapInit = false;

    public void Init()
    {
        var list = MapManager.Instance.mCityInfosList;
        for (int i = 0; i < list.Count; i++)
        {
            GameObject newCity = NGUITools.AddChild(CityContainer, CityTemplate);           
            newCity.SetActive(true);
            var cityScript = newCity.GetComponent<City>();
            if (cityScript != null)
            {
                cityScript.Init(list[i]);
            }
        }
        // Set only after the loop ends; a clone without a City component stays active but is never
        // initialized.
        worldMapInit = true;
    }
}
