/*
 * Keeps a list of the objects currently inside this object's trigger, adding each one once on
 * enter and removing it on exit. On start it tweens its own scale to one over half a second.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class FC_TownRender : MonoBehaviour {
    public List<GameObject> ObjectToRender;
    
    void Start()
    {
        transform.DOScale(Vector3.one, 0.5f);
    }

    void OnTriggerEnter(Collider other)
    {
        if (!ObjectToRender.Contains(other.gameObject))
        {
            ObjectToRender.Add(other.gameObject);
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (ObjectToRender.Contains(other.gameObject))
        {
            ObjectToRender.Remove(other.gameObject);
        }
    }
}
