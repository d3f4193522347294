using Assets.HeroEditor4D.Common.Scripts.CharacterScripts;
using Assets.HeroEditor4D.Common.Scripts.Enums;
using UnityEngine;

/// <summary>
/// Moves the local player by the on-screen joystick and turns its character the way it goes.
/// </summary>
public class playerMovement : MonoBehaviour
{
    public float speed = 2f;
    public Character4D character;
    private playerNetwork pnet;
    private bool isMoving;

    void Awake()
    {
        pnet = GetComponent<playerNetwork>();
    }

    void Update()
    {
        if (!pnet.isLocalPlayer || pnet.isDead)
        {
            return;
        }
        Vector2 input = joystick.Input;
        bool moving = input != Vector2.zero;
        if (moving)
        {
            transform.position += (Vector3)(input * speed * Time.deltaTime);
            character.SetDirection(input);
        }
        // The state changes only when moving starts or stops, so attack and death states stay.
        if (isMoving != moving)
        {
            isMoving = moving;
            character.AnimationManager.SetState(isMoving ? CharacterState.Walk : CharacterState.Idle);
        }
    }
}
