/*
 * Turns on the confetti object that belongs to the vehicle currently selected. Enable reads the
 * selected index from the ItemSelectionManager on Cars and turns it into a vehicle name through
 * the configuration. It then finds that name in VehicleName and activates the Confetti entry at
 * the same index, so the two arrays are parallel.
 */
using UnityEngine;

public class ConfettiHandler : MonoBehaviour {

    public MainConfiguration MainConfigurationData;
    public GameObject Cars;
    ItemSelectionManager ISM;

    public GameObject[] Confetti;
    public string[] VehicleName;

    void Start() {
        if (Cars) {
            ISM = Cars.GetComponent<ItemSelectionManager>();
        }
    }

    public void Enable() {
        string SelectedVehicleName = string.Empty;
        if (MainConfigurationData) {
            if (MainConfigurationData.VehiclesConfigurationData) {
                if (ISM) {
                    SelectedVehicleName = MainConfigurationData.VehiclesConfigurationData.Name[ISM.GetCurrentSelectedItemIndex()];
                }
            } else {
                Debug.LogError("Vehicles configuration asset is not assigned");
            }
        } else {
            Debug.LogError("Main configuration asset is not assigned");
        }

        // -1 means no entry has been chosen yet.
        int Index = -1;
        if (VehicleName != null) {
            for (int i = 0; i < VehicleName.Length; i++) {
                if (VehicleName[i] == SelectedVehicleName) {
                    Index = i;
                    break;
                }
            }
        }

        // A null or empty name serves as the fallback entry for vehicles that have no entry of
        // their own.
        if (Index == -1 && VehicleName != null) {
            for (int i = 0; i < VehicleName.Length; i++) {
                if (VehicleName[i] == null || VehicleName[i] == string.Empty) {
                    Index = i;
                    break;
                }
            }
        }

        if (Index != -1) {
            if (Confetti != null) {
                // A matched index beyond the end of Confetti is ignored.
                if (Index < Confetti.Length) {
                    Confetti[Index].SetActive(true);
                }
            }
        }
    }
}
