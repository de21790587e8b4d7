/*
 * Lets the player step through the configured cities in a loop that wraps at both ends,
 * highlighting the matching map point and showing the city's localized label. Start finds the
 * saved city in the configuration's Name list, collects every MapPoint, and refreshes both the
 * highlight and the label. The next and previous handlers move the index and refresh again. The
 * choice is written back to saved game state only when UpdateCurrentCity is called, and it is
 * saved only if the city changed.
 */
using UnityEngine;
using UnityEngine.UI;

public class CitySelectionHandler : MonoBehaviour {

    public MainConfiguration MainConfigurationData;
    public Text CityText;

    MapPoint[] MapPoints;
    /// <summary>
    /// Index into the parallel Name and TextID lists of the cities configuration; stays 0 if the
    /// saved city is not in the list.
    /// </summary>
    int CurrentSelectedCityIndex;

    void Start() {
        InitializeCurrentSelectedCity();
    }
    void SetMapPointSelectionStatus(MapPoint CurrentMapPoint, bool IsSelected) {
        GameObject GO = CurrentMapPoint.gameObject;
        Animator A = GO.GetComponent<Animator>();
        // Map points without an Animator are left as they are.
        if (A) { A.SetBool("IsSelected", IsSelected); }
    }
    void UpdateMapPoints() {
        if (MapPoints != null) {
            for (int i = 0; i < MapPoints.Length; i++) {
                // A point is highlighted when its CityName equals the selected Name, so several
                // points sharing that name all light up.
                bool IsSelected = MapPoints[i].CityName == MainConfigurationData.CitiesConfigurationData.Name[CurrentSelectedCityIndex];
                SetMapPointSelectionStatus(MapPoints[i], IsSelected);
            }
        }
    }
    void UpdateCityText() {
        if (CityText) {
            CityText.text = LocalizationManager.Instance.GetLocalizedText(MainConfigurationData.CitiesConfigurationData.TextID[CurrentSelectedCityIndex], GameStateManager.GD.Language);
        }
    }
    void InitializeCurrentSelectedCity() {
        for (int i = 0; i < MainConfigurationData.CitiesConfigurationData.Count; i++) {
            if (MainConfigurationData.CitiesConfigurationData.Name[i] == GameStateManager.GD.SelectedCity) {
                CurrentSelectedCityIndex = i;
                break;
            }
        }
        // Resources.FindObjectsOfTypeAll also returns inactive objects and loaded assets, so
        // hidden map points get their flag set too.
        MapPoints = (MapPoint[])Resources.FindObjectsOfTypeAll(typeof(MapPoint));
        UpdateMapPoints();
        UpdateCityText();
    }
    public void OnSelectNext() {
        CurrentSelectedCityIndex++;
        // Wraps to the first city: with 3 cities, index 2 becomes 3 and is reset to 0.
        if (CurrentSelectedCityIndex >= MainConfigurationData.CitiesConfigurationData.Count) {
            CurrentSelectedCityIndex = 0;
        }
        UpdateMapPoints();
        UpdateCityText();
    }
    public void OnSelectPrevious() {
        CurrentSelectedCityIndex--;
        // From index 0 this wraps to Count - 1, which is 2 with 3 cities.
        if (CurrentSelectedCityIndex < 0) {
            CurrentSelectedCityIndex = MainConfigurationData.CitiesConfigurationData.Count - 1;
        }
        UpdateMapPoints();
        UpdateCityText();
    }
    public void UpdateCurrentCity() {
        // The range check guards the Name lookup before the saved city is compared and
        // overwritten.
        if (CurrentSelectedCityIndex >= 0 && CurrentSelectedCityIndex < MainConfigurationData.CitiesConfigurationData.Count) {
            if (MainConfigurationData.CitiesConfigurationData.Name[CurrentSelectedCityIndex] != GameStateManager.GD.SelectedCity) {
                GameStateManager.GD.SelectedCity = MainConfigurationData.CitiesConfigurationData.Name[CurrentSelectedCityIndex];
                GameStateManager.Save();
            }
        }
    }
}
