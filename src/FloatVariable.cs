using UnityEngine;

// A ScriptableObject that uses a float member.
[CreateAssetMenu(fileName = "FloatVar", menuName = "FloatVariable", order = 0)]
public class FloatVariable : ScriptableObject
{
    [SerializeField] private float value;

    /// <summary>
    /// The value is stored on the asset, so every object that refers to it reads the same number.
    /// </summary>
    public float Value { get => value; set => this.value = value; }
}
