/*
 * Lets the player tune suspension distance on the front or rear wheel set of a showroom car,
 * previewing slider changes live. BackupValues snapshots the selected set and must run before the
 * slider, buy or reset calls, which read that snapshot. Buying charges 20 coins, keeps the new
 * values as the baseline, stores them in PlayerPrefs under the selected car and triggers a cloud
 * save; without enough coins the wheels revert.
 */
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.UI;
using UPersian.Components;

public class SuspensionController : MonoBehaviour {
  public CarShowroom Wallet;
  public WheelCollider[] FrontWheels;
  public WheelCollider[] RearWheels;
  /// <summary>
  /// Baseline distances for the selected wheel set, indexed like that set's wheels.
  /// </summary>
  private float[] savedDistances;
  public bool IsFront;
  /// <summary>
  /// Set by any slider move; ResetSuspensions restores only while it is true.
  /// </summary>
  private bool changed;
  public RtlText ValueLabel;
  private Vector3 savedRotation;
  public GameObject ResetTarget;

  public void Front(bool value) {
    IsFront = value;
  }

  public void BackupValues() {
    WheelCollider[] wheels;
    if (IsFront) wheels = FrontWheels;
    else wheels = RearWheels;
    savedDistances = new float[wheels.Length];
    for (int index = 0; index < wheels.Length; index++)
      {
        print(index);
        savedDistances[index] = wheels[index].suspensionDistance;
      }
    ValueLabel.text = "";
  }

  public void OnChangeSlider(float value) {
    WheelCollider[] wheels;
    if (IsFront) wheels = FrontWheels;
    else wheels = RearWheels;
    foreach (var wheel in wheels) {
      wheel.suspensionDistance = value;
    }
    // Only the first wheel is compared to decide which label text to show.
    if (savedDistances[0] == value) {
      ValueLabel.text = "";
    }
    else {
      ValueLabel.text = "";
    }
    changed = true;
  }

  public void ResetSlider(Slider slider) {
    // The slider takes its value from the first wheel of the selected set.
    slider.value = (IsFront ? FrontWheels[0] : RearWheels[0]).suspensionDistance;
  }

  public void BuySuspensions() {
    WheelCollider[] wheels;
    if (IsFront) wheels = FrontWheels;
    else wheels = RearWheels;
    // Nothing is charged when the first two wheels still match the baseline, so each set needs at
    // least two wheels.
    if (wheels[0].suspensionDistance == savedDistances[0] && wheels[1].suspensionDistance == savedDistances[1]) return;
    if (Wallet.Coins >= 20) {
      for (int index = 0; index < savedDistances.Length; index++)
        savedDistances[index] = wheels[index].suspensionDistance;
      print("");
      Wallet.DecreaseCoin(20);
      // Both wheel distances are joined into one stored string.
      PlayerPrefs.SetString(Wallet.SelectedCar + (IsFront ? "" : ""), wheels[0].suspensionDistance + "" + wheels[1].suspensionDistance);
      UsernameWindow.instance.SaveDataCloud(false, true);
    }
    else ResetSuspensions();
  }

  public void ResetSuspensions() {
    if (changed) {
      WheelCollider[] wheels = IsFront ? FrontWheels : RearWheels;
      for (int index = 0; index < wheels.Length; index++) {
        // The wheel set must match the one backed up, or these indexes may run past
        // savedDistances.
        wheels[index].suspensionDistance = savedDistances[index];
      }
      changed = false;
    }
  }

  public void ChangeRot(Transform target) {
    // The rotation saved here is what ResetRot restores; ResetRotZero does not change it.
    savedRotation = target.eulerAngles;
    target.eulerAngles = Vector3.zero;
  }

  public void ResetRotZero(Transform target) {
    ResetTarget.SetActive(true);
    target.eulerAngles = Vector3.zero;
  }

  public void ResetRot(Transform target) {
    target.eulerAngles = savedRotation;
  }
}
