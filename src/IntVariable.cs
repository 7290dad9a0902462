using UnityEngine;

// A ScriptableObject that uses a int member.
[CreateAssetMenu(fileName = "IntVar", menuName = "IntVariable", order = 4)]
public class IntVariable : ScriptableObject
{
    [SerializeField] private int value;

    /// <summary>
    /// The value is stored on the asset and shared by everything that refers to it.
    /// </summary>
    public int Value { get => value; set => this.value = value; }
}
