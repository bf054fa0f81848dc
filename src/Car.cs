using UnityEngine;

// On every car prefab.
public class Car : MonoBehaviour
{
    public float dropHeight = 1; // how far above its place a dropped car is put

    // Puts the car back on its wheels: a little above where it is, upright, its heading kept.
    public void ReDrop()
    {
        transform.position += Vector3.up * dropHeight;
        transform.rotation = Quaternion.Euler(0, transform.eulerAngles.y, 0);
    }
}
