/*
 * Slides the note along local negative Z each frame at the shared GameManager note speed.
 */
using UnityEngine;

public class Note : MonoBehaviour
{
    Rigidbody rb;

    private void Awake()
    {
        rb = GetComponent<Rigidbody>();
    }

    private void Update()
    {
        transform.localPosition -= Vector3.forward * GameManager.Instance.NoteSpeed* Time.deltaTime;
    }
}
