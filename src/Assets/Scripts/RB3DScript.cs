/*
 * Steers a Rigidbody by adding a force each physics step. The force points toward a target set by
 * MoveRBToPosition or BeamRBToPosition or, when no move is active, toward a point above the object
 * named "Nelly". Each axis of the force is the remaining offset clamped to maximumSpeed. When the
 * body is nearly at rest, offsets inside distance are zeroed. X or y movement can be disabled at
 * once or after the current move ends, and after a move that doesn't hand back to following,
 * following pauses until Nelly moves at least 0.5 units.
 */
using System;
using UnityEngine;
using UnityEngine.Internal;

public class RB3DScript : MonoBehaviour {
    /// <summary>
    /// Caps the force per axis; the y limit also caps z. If left at zero it becomes 2.5 on both
    /// axes in Start.
    /// </summary>
    public Vector2 maximumSpeed;
    /// <summary>
    /// Half-width of the dead zone applied per axis while the body is nearly still.
    /// </summary>
    public Vector2 distance;
    private Rigidbody rb;
    private GameObject nelly;
    private Vector3 moveTo;
    /// <summary>
    /// Last followed point, compared against Nelly's current point to detect movement.
    /// </summary>
    public Vector2 lastNellyPos;
    
    private Vector3 toGoFor;
    private Transform nellyTransform;

    /// <summary>
    /// True while heading for moveTo; false means following Nelly.
    /// </summary>
    public bool send = false;

    private bool disableHorizontal = false;
    private bool disableVertical = false;
    
    private bool disableHorizontalAfterSend = false;
    private bool disableVerticalAfterSend = false;

    private bool goToNelly = false;

    private bool waitForNellyMovement = false;

    // Use this for initialization
    private void Start() {
        rb = GetComponent<Rigidbody>();
        nelly = GameObject.Find("Nelly");
        
        // Defaults apply only when both components are zero, so a single zero component is kept.
        if (maximumSpeed == Vector2.zero) {
            maximumSpeed.x = 2.5f;
            maximumSpeed.y = 2.5f;
        }
        
        if (distance == Vector2.zero) {
            distance.x = 2.8f;
            distance.y = 2.8f;
        }
    }

    public void MoveRBToPosition(Vector3 pos, bool goToNellyAfterwards = false) {
        moveTo = pos;
        send = true;
        goToNelly = goToNellyAfterwards;
    }
    
    public void BeamRBToPosition(Vector3 pos, bool goToNellyAfterwards = false) {
        gameObject.transform.position = pos;
        moveTo = pos;
        send = true;
        goToNelly = goToNellyAfterwards;
    }

    public void DisableHorizontalMovement() {
        disableHorizontal = true;
    }

    public void DisableVerticalMovement() {
        disableVertical = true;
    }
    
    public void EnableHorizontalMovement() {
        disableHorizontal = false;
    }

    public void EnableVerticalMovement() {
        disableVertical = false;
    }
    
    public void DisableHorizontalMovementAfterMovement() {
        disableHorizontalAfterSend = true;
    }

    public void DisableVerticalMovementAfterMovement() {
        disableVerticalAfterSend = true;
    }

    /// <summary>
    /// Ends the move without applying the after-move disables or the wait for Nelly's movement.
    /// </summary>
    public void FollowNellyAgain() {
        send = false;
    }

    private void FixedUpdate() {
        if (send) {
            toGoFor = moveTo - rb.position;
            // Dead zone: with distance 2.8, a near-still body 2.0 units short on x gets no x
            // force, so it settles rather than creeping.
            if (Math.Abs(rb.velocity.x) <= 0.1f && Math.Abs(rb.velocity.y) <= 0.1f && Math.Abs(rb.velocity.z) <= 0.1f) {
                if (toGoFor.x < distance.x && toGoFor.x > -distance.x) {
                    toGoFor.x = 0;
                }

                if (toGoFor.y < distance.y && toGoFor.y > -distance.y) {
                    toGoFor.y = 0;
                }
            }

            if (disableVertical) {
                toGoFor.y = 0;
            }
            else {
                toGoFor.y = Mathf.Clamp(toGoFor.y, -maximumSpeed.y, maximumSpeed.y);
            }

            if (disableHorizontal) {
                toGoFor.x = 0;
            }
            else {
                toGoFor.x = Mathf.Clamp(toGoFor.x, -maximumSpeed.x, maximumSpeed.x);
            }
            
            // Z has no disable flag and borrows the y limit.
            toGoFor.z = Mathf.Clamp(toGoFor.z, -maximumSpeed.y, maximumSpeed.y);
            rb.AddForce(toGoFor);
            
            // The move ends once x and y force are near zero after disables and the dead zone, so
            // z is ignored and a move with both axes disabled ends on its first step.
            if (Math.Abs(toGoFor.x) < 0.01f && Math.Abs(toGoFor.y) < 0.01f ) {
                send = false;

                if (!goToNelly) {
                    waitForNellyMovement = true;
                }

                if (disableVerticalAfterSend) {
                    disableVertical = true;
                    disableVerticalAfterSend = false;
                }

                if (disableHorizontalAfterSend) {
                    disableHorizontal = true;
                    disableHorizontalAfterSend = false;
                }
            }
        }
        else {
            if (nelly) {
                // The first step after finding Nelly only caches the transform and applies no
                // force.
                if (nellyTransform == null) {
                    nellyTransform = nelly.transform;
                }
                else {
                    // Aims above Nelly by 3.5 times its y scale; for example, y 1 with scale 2
                    // gives y 8.
                    var nellyCurPos = new Vector2(nellyTransform.position.x, nellyTransform.position.y + nellyTransform.localScale.y * 3.5f);
                    
                    if (waitForNellyMovement) {
                        // Returning here applies no force at all until Nelly has moved.
                        if (Vector2.Distance(nellyCurPos, lastNellyPos) < 0.5f) {
                            return;
                        }
                        
                        waitForNellyMovement = false;
                    }

                    lastNellyPos = nellyCurPos;
                
                    toGoFor = new Vector3(nellyCurPos.x - rb.position.x,
                        nellyCurPos.y - rb.position.y, rb.position.z - (21.0f + Camera.main.transform.position.z));

                    // Unlike the move branch, disables are applied before the dead zone.
                    if (disableVertical) {
                        toGoFor.y = 0;
                    }

                    if (disableHorizontal) {
                        toGoFor.x = 0;
                    }

                    if (Math.Abs(rb.velocity.x) <= 0.1f && Math.Abs(rb.velocity.y) <= 0.1f && Math.Abs(rb.velocity.z) <= 0.1f) {
                        if (toGoFor.x < distance.x && toGoFor.x > -distance.x) {
                            toGoFor.x = 0;
                        }

                        if (toGoFor.y < distance.y && toGoFor.y > -distance.y) {
                            toGoFor.y = 0;
                        }
                    }
                    
                    toGoFor.x = Mathf.Clamp(toGoFor.x, -maximumSpeed.x, maximumSpeed.x);
                    toGoFor.y = Mathf.Clamp(toGoFor.y, -maximumSpeed.y, maximumSpeed.y);
                    toGoFor.z = Mathf.Clamp(toGoFor.z, -maximumSpeed.y, maximumSpeed.y);
                    rb.AddForce(toGoFor);
                }
            }
            else {
                // Retries the lookup every step until an object named "Nelly" exists.
                nelly = GameObject.Find("Nelly");
            }
        }
    }
}
