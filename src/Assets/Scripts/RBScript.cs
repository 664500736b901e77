/*
 * Steers a Rigidbody2D with forces, either toward a target point or after the object named "Nelly"
 * in the scene, and keeps it within borders taken from a "Background" object and the main camera.
 * Start finds both objects, fills in default speed and distance values, and computes the border
 * points once. Public methods set the target and the axis flags, and FixedUpdate reads them on
 * each physics step. While a send is active, the target is used. Otherwise the body follows Nelly,
 * with a dead zone and border limits.
 */
using System;
using UnityEngine;
using UnityEngine.Internal;
using UnityEngine.SceneManagement;

public class RBScript : MonoBehaviour {
    /// <summary>
    /// Per-axis cap on the force applied each step. A zero vector is replaced by 2.5 on both axes
    /// in Start.
    /// </summary>
    public Vector2 maximumSpeed;
    /// <summary>
    /// Dead-zone half-widths used while the body is almost still. A zero vector becomes 2.8 on both
    /// axes in Start.
    /// </summary>
    public Vector2 distance;
    
    private Rigidbody2D rb2D;
    /// <summary>
    /// Force vector that is reused on every step, so no new Vector2 is built per call.
    /// </summary>
    private Vector2 toGoFor = new Vector2(0, 0);
    private Vector3 moveTo;
    /// <summary>
    /// Nelly's adjusted position from the last follow step. It is the reference for
    /// waitForNellyMovement.
    /// </summary>
    public Vector2 lastNellyPos;

    private Transform nellyTransform;

    public bool send = false;

    /// <summary>
    /// Requests a move to moveTo.x that is only handled in the follow branch, so it needs send to
    /// be false and Nelly to have been found.
    /// </summary>
    public bool sendHoriz = false;
    public bool disableHorizontal = false;
    public bool disableVertical = false;
    
    public bool disableHorizontalAfterSend = false;
    public bool disableVerticalAfterSend = false;
    
    public bool goToNelly = false;

    public bool onlyUseNellysXValue = false;
    public float useYValueWhileFollowing = 0;

    public float allowedXDistanceFromBorder = 0;
    public float allowedYDistanceFromBorder = 0;

    private float leftBorder = 0;
    private float rightBorder = 0;
    private float upperBorder = 0;
    private float lowerBorder = 0;

    /// <summary>
    /// Clamp points for border handling. A leftMostPoint within 0.01 of zero turns that handling
    /// off in FixedUpdate.
    /// </summary>
    public float leftMostPoint = 0;
    public float rightMostPoint = 0;
    public float lowestPoint = 0;
    public float highestPoint = 0;

    /// <summary>
    /// Set when a send finishes without goToNelly. Following then pauses until Nelly moves at least
    /// 0.5 from lastNellyPos.
    /// </summary>
    private bool waitForNellyMovement = false;

    // Use this for initialization
    private void Start() {
        rb2D = GetComponent<Rigidbody2D>();
        GameObject nelly = GameObject.Find("Nelly");

        if (nelly) {
            nellyTransform = nelly.GetComponent<Transform>();
        }
        
        // A zero inspector value can't be kept, because it always gets the default.
        if (maximumSpeed == Vector2.zero) {
            maximumSpeed.x = 2.5f;
            maximumSpeed.y = 2.5f;
        }
        
        if (distance == Vector2.zero) {
            distance.x = 2.8f;
            distance.y = 2.8f;
        }

        bool use2DSpriteStats = false;
        bool use3DStuff = false;

        float backgroundWidth = 0f;
        float backgroundHeight = 0f;
        
        var cam = Camera.main;
        var bg = GameObject.Find("Background");
        
        if (bg && cam) {
            var renderer = bg.GetComponent<Renderer>();

            if (renderer) {
                use3DStuff = true;

                // This checks this object's own scale, not the background's. A value in 0.9 to 1.1
                // skips the Renderer path even when a Renderer exists.
                float size = transform.localScale.x;

                if (size < 0.9f || size > 1.1f) {
                    var backgroundScale = bg.transform.localScale;

                    // Background scale times 10 gives the size, with z used as the height.
                    backgroundHeight = backgroundScale.z * 10;
                    backgroundWidth = backgroundScale.x * 10;
                } else {
                    use3DStuff = false;
                }
            }

            if (!use3DStuff) {
                use2DSpriteStats = true;

                var sr = bg.GetComponent<SpriteRenderer>();

                if (sr) {
                    var bounds = sr.bounds.size;

                    backgroundHeight = bounds.y;
                    backgroundWidth = bounds.x;
                } else {
                    use2DSpriteStats = false;
                }
            }

            // If no size source is found, width and height stay 0, so all four borders collapse
            // onto the background's position.
            if (!use2DSpriteStats && !use3DStuff) {
                //
                // Didn't find a SpriteRenderer or a Renderer, try the box collider instead
                //

                var col = bg.GetComponent<BoxCollider>();

                if (col) {
                    var bounds = col.bounds.size;

                    backgroundHeight = bounds.y;
                    backgroundWidth = bounds.x;
                }
            }

            backgroundWidth = Math.Abs(backgroundWidth);
            backgroundHeight = Math.Abs(backgroundHeight);
            
            var bgPosition = bg.transform.position;

            float backgroundWidthHalf = backgroundWidth / 2f;
            float backgroundHeightHalf = backgroundHeight / 2f;
            
            leftBorder = bgPosition.x - backgroundWidthHalf;
            rightBorder = bgPosition.x + backgroundWidthHalf;
            upperBorder = bgPosition.y + backgroundHeightHalf;
            lowerBorder = bgPosition.y - backgroundHeightHalf;

            var camPos = cam.transform.position;

            // View height per unit of distance for a perspective camera. For example, a 60 degree
            // FOV gives 2*tan(30) ≈ 1.155.
            float cameraSize = 2.0f * (float) System.Math.Tan(cam.fieldOfView * Mathf.Deg2Rad / 2.0f);
            // With camPos.z = -10 and the size above, height = 32 * 1.155 ≈ 36.95.
            float height = (22f - camPos.z) * cameraSize;

            double gameScreenAspectRatio = Screen.width / (float) Screen.height;

            // A portrait ratio is inverted, so the ratio is always at least 1.
            if (gameScreenAspectRatio < 1) {
                gameScreenAspectRatio = 1 / gameScreenAspectRatio;
            }

            gameScreenAspectRatio = Math.Abs(gameScreenAspectRatio);

            if (gameScreenAspectRatio > 1.8) {
                //
                // Sometime the game screen ratio will be 2.222222..., which is wrong
                // We want 1.77777..., which is what we get if we just cap it off, so do that
                //

                gameScreenAspectRatio = 16.0 / 9.0;
            }
            
            float width = (float) (height * gameScreenAspectRatio);
            float camWidth = width;
            // The height is derived from the width at a fixed 16:9, so it equals height only when
            // the ratio is 16:9.
            float camHeight = camWidth / (16.0f / 9.0f);
            
            allowedXDistanceFromBorder = camWidth / 2f;
            allowedYDistanceFromBorder = camHeight / 2f;

            // These are the farthest points the body may reach while the camera-sized area stays
            // inside the background, for example leftBorder plus half the view width.
            leftMostPoint = leftBorder + allowedXDistanceFromBorder;
            rightMostPoint = rightBorder - allowedXDistanceFromBorder;
            highestPoint = upperBorder - allowedYDistanceFromBorder;
            lowestPoint = lowerBorder + allowedYDistanceFromBorder;
        }
    }

    /// <summary>
    /// Does nothing by itself. FixedUpdate acts on send from the next physics step.
    /// </summary>
    public void MoveRBToPosition(Vector3 pos, bool goToNellyAfterwards = false) {
        moveTo = pos;
        send = true;
        goToNelly = goToNellyAfterwards;
    }

    public void MoveRBToHorizontalPosition(Vector3 pos, bool goToNellyAfterwards = false) {
        moveTo = pos;
        sendHoriz = true;
        goToNelly = goToNellyAfterwards;
    }
    
    /// <summary>
    /// Moves the transform at once and also starts a send to the same point. The send ends on the
    /// first step where each enabled axis is within 0.05.
    /// </summary>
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

    public void DisableHorizontalMovementAfterMovement() {
        disableHorizontalAfterSend = true;
    }

    public void DisableVerticalMovementAfterMovement() {
        disableVerticalAfterSend = true;
    }
    
    /// <summary>
    /// Also clears any pending after-send disable, so a running send won't switch the axis off when
    /// it ends.
    /// </summary>
    public void EnableHorizontalMovement() {
        disableHorizontal = false;
        disableHorizontalAfterSend = false;
    }

    public void EnableVerticalMovement() {
        disableVertical = false;
        disableVerticalAfterSend = false;
    }
    
    /// <summary>
    /// Only clears send. A pending sendHoriz or waitForNellyMovement stays set.
    /// </summary>
    public void FollowNellyAgain() {
        send = false;
    }

    private void FixedUpdate() {
        if (send) {
            // The force is the displacement clamped to maximumSpeed. For example, a target 4 units
            // right with a max of 2.5 gives x = 2.5, and it shrinks to the raw distance once the
            // gap is smaller.
            float y = 0;
            float x = 0;
            if (!disableVertical) {
                float ySpeed = maximumSpeed.y;
                y = moveTo.y - rb2D.position.y;
                y = Mathf.Clamp(y, -ySpeed, ySpeed);
            }

            if (!disableHorizontal) {
                float xSpeed = maximumSpeed.x;
                x = moveTo.x - rb2D.position.x;
                x = Mathf.Clamp(x, -xSpeed, xSpeed);
            }
            

            toGoFor.x = x;
            toGoFor.y = y;
            rb2D.AddForce(toGoFor);

            // The clamped values equal the real offset below the cap, so this means being within
            // 0.05 on every enabled axis.
            if (disableHorizontal || Math.Abs(x) < 0.05f) {
                if (disableVertical || Math.Abs(y) < 0.05f) {
                    send = false;

                    // lastNellyPos was not updated during the send, so the pause compares against
                    // Nelly's position from before it.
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
        }
        else {
            if (nellyTransform) {
                float nellyYValue = 0;

                var curRBPos = rb2D.position;
                
                if (onlyUseNellysXValue) {
                    // A useYValueWhileFollowing within 0.01 of zero means "keep the current y",
                    // which gives a zero vertical offset.
                    if (Math.Abs(0f - useYValueWhileFollowing) > 0.01f) {
                        nellyYValue = useYValueWhileFollowing;
                    } else {
                        nellyYValue = curRBPos.y;
                    }
                } else {
                    // The target sits above Nelly by its y scale times 4.5.
                    nellyYValue = nellyTransform.position.y + nellyTransform.localScale.y * 4.5f;
                }

                var nellyCurPos = new Vector2(nellyTransform.position.x, nellyYValue);

                // Returning here applies no force on this step, so the body coasts while waiting.
                if (waitForNellyMovement) {
                    if (Vector2.Distance(nellyCurPos, lastNellyPos) < 0.5f) {
                        return;
                    }

                    waitForNellyMovement = false;
                }

                lastNellyPos = nellyCurPos;

                float yToFollow = 0;
                float xToFollow = 0;

                Vector2 curVelocity = rb2D.velocity;

                // The velocity is measured before this step's force. Both axes must be at or under
                // 0.1.
                bool curNotMoving = Math.Abs(curVelocity.x) <= 0.1f && Math.Abs(curVelocity.y) <= 0.1f;

                if (disableVertical) {
                    yToFollow = 0;
                } else {
                    yToFollow = nellyCurPos.y - curRBPos.y;
                }

                if (disableHorizontal) {
                    xToFollow = 0;
                } else if (sendHoriz) {
                    float dist = moveTo.x - curRBPos.x;

                    xToFollow = dist;

                    yToFollow = nellyCurPos.y - curRBPos.y;
                    
                    // It also ends when the body has nearly stopped within 1.5, so a slow approach
                    // can't stall short of the point.
                    if (Math.Abs(dist) < 0.1f || (curNotMoving && Math.Abs(dist) < 1.5f)) {
                        sendHoriz = false;

                        if (disableVerticalAfterSend) {
                            disableVertical = true;
                            disableVerticalAfterSend = false;
                        }

                        if (disableHorizontalAfterSend) {
                            disableHorizontal = true;
                            disableHorizontalAfterSend = false;
                        }
                    }
                } else {
                    xToFollow = nellyCurPos.x - curRBPos.x;
                }

                // The dead zone only applies from rest. For example, with distance 2.8, Nelly 2
                // units away gives no force, but a body already moving keeps being pulled until it
                // slows.
                if (curNotMoving) {
                    float limitX = distance.x;
                    if (xToFollow < limitX && xToFollow > -limitX) {
                        xToFollow = 0;
                    }

                    float limitedY = distance.y;
                    if (yToFollow < limitedY && yToFollow > -limitedY) {
                        yToFollow = 0;
                    }
                }

                xToFollow = Mathf.Clamp(xToFollow, -maximumSpeed.x, maximumSpeed.x);

                yToFollow = Mathf.Clamp(yToFollow, -maximumSpeed.y, maximumSpeed.y);

                // Any active axis force can be replaced by a smaller move toward the border point.
                if (Math.Abs(leftMostPoint) > 0.01f) {
                    //
                    // Get the allowed borders set, refer to the one skeletons scene for repositioning of these
                    //
                    
                    float potXMove = 0;
                    float potYMove = 0;
                    
                    // For example, with xToFollow 2.5, body x 9, rightMostPoint 10 and Nelly at
                    // 12, potXMove = 1, which is below 2.5, so the force becomes 1.
                    float curVelX = Math.Abs(xToFollow);

                    if (curVelX > 0.01f) {
                        if (nellyCurPos.x > rightMostPoint) {
                            //
                            // Right def try and push the player back
                            //

                            potXMove = rightMostPoint - curRBPos.x;
                        } else if (nellyCurPos.x < leftMostPoint) {
                            //
                            // Left def try and push back
                            //

                            potXMove = leftMostPoint - curRBPos.x;
                        }

                        float mX = Math.Abs(potXMove);
                        
                        // The move toward the border point replaces the force only if its size is
                        // smaller. When the body is already past the point, the sign is reversed,
                        // which pulls it back.
                        if (mX > 0.01f && mX < curVelX) {
                            xToFollow = potXMove;
                        }
                    }

                    float curVelY = Math.Abs(yToFollow);

                    if (curVelY > 0.01f) {
                        if (nellyCurPos.y > highestPoint) {
                            //
                            // Top def try and push the player down
                            //

                            potYMove = highestPoint - curRBPos.y;
                        } else if (nellyCurPos.y < lowestPoint) {
                            //
                            // Bottom out, push the player up

                            potYMove = lowestPoint - curRBPos.y;
                        }

                        float mY = Math.Abs(potYMove);
                        
                        // This follows the same rule as x, using highestPoint and lowestPoint.
                        if (mY > 0.01f && mY < curVelY) {
                            yToFollow = potYMove;
                        }
                    }
                }

                toGoFor.x = xToFollow;
                toGoFor.y = yToFollow;
                rb2D.AddForce(toGoFor);
            }
            else {
                // Until Nelly exists, each physics step searches for it again and applies no
                // force.
                GameObject nelly = GameObject.Find("Nelly");
                
                if (nelly) {
                    nellyTransform = nelly.GetComponent<Transform>();
                }
            }
        }
    }
}
