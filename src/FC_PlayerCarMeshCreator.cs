/*
 * Spawns a car model from Resources by ID under meshParent and switches the renderers under this
 * object between normal, X-ray, enemy X-ray and locked materials. For the normal and X-ray looks,
 * Car_070, Car_071 and Car_072 instead pass the change to the FC_MaterialSetter inside their
 * model, so those two calls need currentMesh to be spawned first. SpawnMesh replaces any existing
 * model, while SpawnMeshTraffic keeps one that already exists.
 */
using UnityEngine;

public class FC_PlayerCarMeshCreator : MonoBehaviour
{
    public Transform meshParent;
    public GameObject currentMesh;
    public string currentCarID;

    public void SetMaterialToXRay()
    {
        var _mat = Resources.Load("_CarMaterial/mat_Pallete_Car_Xray") as Material;
        if (currentCarID != "Car_070" && currentCarID != "Car_071" && currentCarID != "Car_072") ChangeMaterialTo(_mat);
        else
        {
            var materialSetter = currentMesh.GetComponentInChildren<FC_MaterialSetter>();
            materialSetter.SetMaterialX();
        }
    }

    public void SetMaterialToXRayEnemy()
    {
        var _mat = Resources.Load("_CarMaterial/mat_Pallete_Car_Xray_Enemy") as Material;
        ChangeMaterialTo(_mat);
    }

    public void SetMaterialToLocked()
    {
        var _mat = Resources.Load("_CarMaterial/mat_Locked_Car") as Material;
        ChangeMaterialTo(_mat);
    }

    public void SetMaterialToUnLocked()
    {
        if (currentCarID != "Car_070" && currentCarID != "Car_071" && currentCarID != "Car_072")
        {
            var _mat = Resources.Load("_CarMaterial/mat_Pallete_Car_Normal") as Material;
            ChangeMaterialTo(_mat);
        }
        else
        {
            var materialSetter = currentMesh.GetComponentInChildren<FC_MaterialSetter>();
            materialSetter.SetMaterialOn();
        }
    }

    private void ChangeMaterialTo(Material newMaterial)
    {
        // The true argument includes inactive children, and the search covers this object's whole
        // hierarchy, not only currentMesh. Assigning material gives each renderer its own material
        // instance.
        MeshRenderer[] meshes = this.GetComponentsInChildren<MeshRenderer>(true);
        foreach (MeshRenderer m in meshes) m.material = newMaterial;
    }

    public void SpawnCurrentNamedMesh()
    {
        // Nothing is spawned without an ID; with one, SpawnMeshTraffic still returns early if a
        // model is already present.
        if (string.IsNullOrEmpty(currentCarID)) return;

        this.SpawnMeshTraffic(currentCarID);
    }

    public void SpawnMesh(string car_id)
    {
        DeleteMeshChild();
        currentCarID = car_id;

        var _loadMesh = Resources.Load("_MyCarMesh/" + currentCarID) as GameObject;
        var _spawn = Instantiate(_loadMesh, this.transform.position, Quaternion.identity);
        _spawn.transform.SetParent(this.meshParent);
        _spawn.transform.localPosition = Vector3.zero;
        _spawn.transform.localRotation = Quaternion.identity;
        // Car_039 keeps the scale from its prefab; every other car is reset to unit scale.
        if (car_id != "Car_039")
        {
            _spawn.transform.localScale = Vector3.one;
        }
        this.currentMesh = _spawn;
        // The model's collider is turned off; GetColliderValues copies its box onto another
        // collider.
        this.currentMesh.GetComponent<BoxCollider>().enabled = false;
    }

    public void SpawnMeshTraffic(string car_id)
    {
        //if there is existing mesh
        if (currentMesh != null) return;

        //load current mesh
        this.currentCarID = car_id;
        var _loadMesh = Resources.Load("_MyCarMesh/" + currentCarID) as GameObject;
        var _spawn = Instantiate(_loadMesh, this.transform.position, Quaternion.identity);
        _spawn.transform.SetParent(this.meshParent);
        _spawn.transform.localPosition = Vector3.zero;
        _spawn.transform.localRotation = Quaternion.identity;
        _spawn.transform.localScale = Vector3.one;

        this.currentMesh = _spawn;

        //set name
        _loadMesh.name = _loadMesh.name;

        // currentMesh is assigned just above because, for the three special IDs, this call looks
        // up FC_MaterialSetter on it.
        SetMaterialToUnLocked();

        this.currentMesh.GetComponent<BoxCollider>().enabled = false;
    }

    public void GetColliderValues(BoxCollider originColider)
    {
        var currentMeshCollider = this.currentMesh.GetComponent<BoxCollider>();
        originColider.center = currentMeshCollider.center;
        originColider.size = currentMeshCollider.size;
        currentMeshCollider.enabled = false;
    }

    private void DeleteMeshChild()
    {
        // Unity treats destroyed objects as false here. Destroy takes effect at the end of the
        // frame, so currentMesh is cleared now so that the following spawn does not see the old
        // model.
        if (currentMesh)
        {
            Destroy(currentMesh);
            currentMesh = null;
        }
    }
}
