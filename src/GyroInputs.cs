/*
 * Enables the device gyroscope at startup, copies one snapshot of its attitude, gravity, rotation
 * rates, user acceleration and update interval into public fields, and logs that snapshot once;
 * Update is empty, so these fields are not refreshed after Start.
 */
using UnityEngine;
using System.Collections.Generic;

public class GyroInputs : MonoBehaviour
{

    public Gyroscope myGyroScope;
    public Quaternion my_attitude;
    public bool my_enabled;
    public Vector3 my_gravity;
    public Vector3 my_rotationRate;
    public Vector3 my_rotationRateUnbiased;
    public Vector3 my_userAcceleration;
    public float my_updateInterval;
    public List<Vector3> myVec3List = new List<Vector3>();
    // Use this for initialization
    void Start()
    {

        myGyroScope = Input.gyro;
        // The gyroscope is switched on before its values are read, so the snapshot comes from an
        // enabled sensor.
        myGyroScope.enabled = true;
        my_attitude = myGyroScope.attitude;
        my_enabled = myGyroScope.enabled;
        my_gravity = myGyroScope.gravity;
        my_rotationRate = myGyroScope.rotationRate;
        my_rotationRateUnbiased = myGyroScope.rotationRateUnbiased;
        my_updateInterval = myGyroScope.updateInterval;
        my_userAcceleration = myGyroScope.userAcceleration;

        // The list order is gravity, rotationRate, rotationRateUnbiased, userAcceleration, and
        // PrintData logs the vectors in that order.
        myVec3List.Add(my_gravity);
        myVec3List.Add(my_rotationRate);
        myVec3List.Add(my_rotationRateUnbiased);
        myVec3List.Add(my_userAcceleration);

        PrintData(my_attitude, my_enabled, myVec3List, my_updateInterval);
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Logs one line of the form attitude : enabled : vectors joined by commas : interval; a null
    /// list leaves the vectors field empty.
    /// </summary>
    void PrintData(Quaternion pAttitude, bool pEnabled = true, List<Vector3> pVectors = null, float pUpdateInterval = 0)
    {

        Debug.Log(pAttitude + " : " + pEnabled + " : " + (pVectors == null ? "" : string.Join(", ", pVectors)) + " : " + pUpdateInterval);

    }
}
