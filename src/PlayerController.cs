using UnityEngine;

/// <summary>
/// Sits on the "GameManager" object and holds the "dino"-tagged objects that SpawnBot last found.
/// </summary>
public class PlayerController : MonoBehaviour
{
    public GameObject[] dinos;
}
