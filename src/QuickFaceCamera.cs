/*
 * Each frame, turns every listed tree to face away from the camera's forward, flattened
 * horizontally so the trees stay upright.
 */
using UnityEngine;

public class QuickFaceCamera : MonoBehaviour
{
    public Transform[] trees;
    public Transform cameraRef;

    Vector3 desiredForward;

    void Update()
    {
        desiredForward = -cameraRef.forward;
        desiredForward.y = 0.0f;

        for (int i = 0; i < trees.Length; i++)
        {
            trees[i].forward = desiredForward;
        }
    }
}
