/*
 * Each frame, this copies rotation and scale into the _Rotation and _Scale float properties of the
 * Image's material.
 */
using UnityEngine;
using UnityEngine.UI;

public class stencil_controll : MonoBehaviour {
    
    public float rotation;
    public float scale;

    void Start()
    {
      
    }

    // Update is called once per frame
    void Update()
    {
        GetComponent<Image>().material.SetFloat("_Rotation", rotation);
        GetComponent<Image>().material.SetFloat("_Scale", scale);
    }
}
