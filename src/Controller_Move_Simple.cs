/*
 * Scrolls an object to the left at a fixed speed every frame, optionally randomizing that speed
 * slightly and matching its animation rate to it.
 */
using UnityEngine;

public class Controller_Move_Simple : MonoBehaviour 
{
    public bool MoveMooshak = true;
    public bool RandomSpeed = true;
    public bool SetAnimationSpeed = true;

    [Range(-50f, 50f)] public float MoveSpeed = 3;

    public Animator Animator;
    private Transform _meTransform;

    public string tag;

    private void Start()
    {
        if (RandomSpeed)
        {
            // The float overload picks a value within 1 of the set speed, so 3 becomes something
            // between 2 and 4.
            MoveSpeed = Random.Range(MoveSpeed - 1, MoveSpeed + 1);
        }

        if (SetAnimationSpeed)
        {
            // Uses the absolute speed divided by 12, so a negative speed still animates forward; a
            // speed of 6 gives 0.5.
            Animator.SetFloat("Speed", Mathf.Abs(MoveSpeed) / 12);
        }

        Animator.Play(0);
        _meTransform = transform;
    }

    private void Update()
    {
        if (MoveMooshak)
        {
            _meTransform.Translate(Vector2.left * (MoveSpeed * Time.deltaTime));
        }
    }
}
