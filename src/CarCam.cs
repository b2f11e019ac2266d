using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
[Serializable]
public class CarCam : MonoBehaviour
{
    private Game g;
    private Rigidbody target;
    public  bool flipWater = true;
    public float height = 1.0f;		// Height ABOVE target that the camera moves to
    public float targetHeight = 2.0f;	// Height ABOVE THE TARGET the cameara will focus on
    public float distance = 7.5f;		// Distance behind the target the camera will sit on the XZ plane
    public float speed = 0.2f; 		// Smoothing speed of repositioning the camera to maintain a chase perspective
    public int totalPans = 3; 		// number of pans and names at the start. Ex CamPan1, CamPan2, CamPan3
    public  bool isUnderwater = false;
    public Transform insideCarCamT;
    private Transform tf;

    int fogFar = 600; 				// Distance of underwater visability

    public void Awake()
    {
        gameObject.SendMessage("isUnderwater", isUnderwater);
        RenderSettings.fogEndDistance = fogFar;
        target = GameObject.FindGameObjectWithTag("Player").rigidbody; 	// Get the target
    }
		
    public IEnumerator  Start()
    {
        tf = transform;
        g = (Game)FindObjectOfType(typeof(Game));
        // if the mode is pan. move camera between relevant pans so the car is visable
        int  camPanNum = 0;
        while (g.mode == "pan")
        {
            if ((++camPanNum) > totalPans)
                camPanNum = 1;
            transform.position = GameObject.Find("CamPan" + camPanNum).transform.position;
            yield return new WaitForSeconds(6);
        }
    }
    public void Update()
    {
        // handels dipping camera below water line and above
        if (g.water != null) {
            if (!isUnderwater) if (tf.position.y < g.water.transform.position.y)
                {
                    if (flipWater)
                    {
                        Quaternion waterRot = g.water.transform.rotation;
                        waterRot.eulerAngles = new Vector3(waterRot.eulerAngles.x, waterRot.eulerAngles.y, -180);
                        g.water.transform.rotation = waterRot;
                    }
                    isUnderwater = true;
                    RenderSettings.fogEndDistance = 100;
                    gameObject.SendMessage("isUnderwater", isUnderwater);
                }
            if (isUnderwater) if (tf.position.y > g.water.transform.position.y)
                {
                    Quaternion waterRot = g.water.transform.rotation;
                    waterRot.eulerAngles = new Vector3(waterRot.eulerAngles.x, waterRot.eulerAngles.y, 0);
                    g.water.transform.rotation = waterRot;
                    isUnderwater = false;
                    RenderSettings.fogEndDistance = fogFar;
                    gameObject.SendMessage("isUnderwater", isUnderwater);
                }
        }
    }
    public void FixedUpdate()
    {
        if (target == null) return;
		
        float   localSpeed = speed;
        if (g.mode == "countdown" || g.mode == "pan")
            localSpeed = 0.1f;
        if (isUnderwater)
            localSpeed = 0.5f;
        Vector3 wantedPosition = target.position + Vector3.up * height;
        Vector3 newPos = default(Vector3);
        if (g.mode == "finish") {
            newPos = target.position + target.transform.forward * distance * 3;
            newPos.y += 5;
            localSpeed = 2.0f;
            transform.position = Vector3.Lerp(transform.position, newPos, Time.deltaTime * localSpeed);
            transform.LookAt(wantedPosition + Vector3.up * targetHeight);
            Vector3 camE = transform.localEulerAngles;
            camE.x = 0;
            transform.localEulerAngles = camE;
        } else {
            newPos = target.position - target.transform.forward * distance;
            newPos.y = wantedPosition.y;
            transform.position = Vector3.Lerp(transform.position, newPos, Time.deltaTime * localSpeed);
            transform.LookAt(wantedPosition + Vector3.up * targetHeight);
        }
    }
}
