/*
 * Records the object's path as points spaced more than 12 units apart and places a sphere marker
 * at each one. On releasing P, it logs the list as code lines that rebuild the points.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
[Serializable]
public class PathRecord : MonoBehaviour
{
    private Transform Obj;
    private int SepDist = 12;
    public List<Point> points = new List<Point>();
    private Point prevPoint;

    public void Start()
    {
        Obj = transform;
        prevPoint = new Point(Obj.transform.position, Obj.transform.rotation);
    }
    
	public void Update ()
    {
        // Distance is measured from the last recorded point, not the last frame, so slow movement
        // still adds up to a new point.
        float distanceTraveled = (Obj.transform.position - prevPoint.position).magnitude;
        if(distanceTraveled > SepDist) {
            points.Add(new Point(Obj.transform.position, Obj.transform.rotation));
            prevPoint = new Point(Obj.transform.position, Obj.transform.rotation);
            GameObject g = GameObject.CreatePrimitive(PrimitiveType.Sphere);
            // The marker's collider is disabled so the marker takes part in no collisions.
            g.collider.enabled = false;
            g.transform.position = Obj.transform.position;
        }
        if (Input.GetKeyUp("p")) {
            string str = string.Empty;
            foreach (Point p in points) {
                str += "points.Push(new Point( Vector3" + p.position.ToString("F3") + ", Quaternion" + p.rotation.ToString("F3") + "));\n";
            }
            Debug.Log(str);
        }
    }
}
[Serializable]
public class Point
{
    public Vector3 position = Vector3.zero;
    public Quaternion rotation;
    public Point(Vector3 _pos, Quaternion _rot)
    {
        position = _pos;
        rotation = _rot;
    }
}
