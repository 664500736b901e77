/*
 * Startup helper that destroys chosen objects, then spawns a prefab and removes itself. Spawning
 * is skipped when the GUI system is already active.
 */
using UnityEngine;

public class PrefabSpawner : MonoBehaviour {
  public GameObject toSpawn;
  public bool NoSpawnIfAlreadyGUI;
  public GameObject RemovePersistCheck;
  public GameObject DestroyImmediatly;

  void Start(){
    if (DestroyImmediatly) {
      DestroyImmediate (DestroyImmediatly);
    }
    if (RemovePersistCheck) {
      // RemovePersistCheck goes only when a persistent object already exists.
      if (PersistentScript.AlreadyExists ()) {
        DestroyImmediate (RemovePersistCheck);
      }
    }
    if (NoSpawnIfAlreadyGUI && NCGUI.SystemActive ()) {
      Destroy (gameObject);
      return;
    }
    // With no prefab set, the spawner object itself stays in the scene.
    if (toSpawn) {
      Instantiate(toSpawn);
      Destroy (gameObject);
    }
  }
}
