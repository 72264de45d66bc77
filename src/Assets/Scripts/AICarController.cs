using UnityEngine;

public class AICarController : CarBase
{
    private const float HitDistance = 2.5f;

    internal Vector2 targetDoorPos = new Vector2(0.0f, 106.0f);
    internal Vector2 myDoorPos = new Vector2(0.0f, -106.0f);

    internal AIStatus aiStatus;
    public AIType aiType;
    private GameType gametype;

    private float reactionTime = 0.1f;

    internal Transform ballTrans;
    internal Rigidbody ballRigidbody;

    private bool isMovingBackDoor = true;

    internal Transform carTrans;
    internal Rigidbody carRigidbody;

    internal Vector3 ballPos3D;
    internal Vector3 carPos3D;
    internal Vector3 carForward3D;
    internal Vector3 ballVec3D;

    internal Vector2 ballPos2D;
    internal Vector2 carPos2D;
    internal Vector2 carForward2D;
    internal Vector2 ballVec2D;
    internal Vector2 ballDir2D;

    internal Vector2 carToBall2D_N;
    internal Vector2 ballToDoor_N;
    internal Vector2 myDoorForward;

    internal float ballSpeed;
    internal float carBallDist;

    internal Vector2 targetPos;
    internal float targetSpeed;

    internal CubicBezierCurve pathCurve;

    internal int goalKeeper;

    internal Vector2 pos;


    internal int changeStateFrame;
    internal bool aggressive;

    private bool isInTut;

    #region FSM
    private FSMSystem fsmSystem;
    #endregion

    private float nextActionTime;

    internal float decisionTime;
    private float nextDecisionTime;

    #region deathmatch
    private Transform targetCar;
    private CarBase targetCarController;
    private Vector3 targetPos3D;
    #endregion

    private float checkGap = 3.0f;//检测间隔
    private float nextCheckTime;//下一次检测的时间

    private float nextGetPropTime;//下一次拿道具的时间
    private float getPropGap = 40.0f;

    private PropType[] easyProps = new PropType[] { PropType.Shield,PropType.Claw,PropType.Missile,PropType.Ice };
    private PropType[] midProps = new PropType[] { PropType.Shield, PropType.Claw,PropType.Missile,PropType.Ice,PropType.Wave,PropType.Mine };
    private PropType[] hardProps = new PropType[] { PropType.Shield, PropType.Claw, PropType.Missile, PropType.Ice, PropType.Wave, PropType.Mine,PropType.SeekMissile,PropType.SolidDoor };
    private PropType[] hellProps = new PropType[] { PropType.Shield, PropType.Claw, PropType.Missile, PropType.Ice, PropType.Wave, PropType.Mine,PropType.SeekMissile,PropType.SolidDoor };

    void Start()
    {
        InitCar();
        InitCarProp();

        gametype = GameManager.instance.gameType;

        switch (gametype)
        {
            case GameType.ShotBallsMatch:
                ballTrans = Singleton<PitchManager>.Instance.FindNearestBall(mTransform, teamColor);
                InitAttackPlayerState();
                break;

            #region p1p2
            case GameType.NormalMatch:
            case GameType.p1:
                ballTrans = Singleton<PitchManager>.Instance.ballTrans;
                if (aiStatus == AIStatus.GoalKeeper)
                {
                    InitGoalKeeperState();
                }
                else
                {
                    InitAttackPlayerState();
                    if (teamColor == TeamColor.Red && npcIdx == 0)
                    {
                        aggressive = true;
                    }
                    if (teamColor == TeamColor.Blue && npcIdx == 1)
                    {
                        aggressive = true;
                    }
                }
                break;
            #endregion

            case GameType.Deathmatch:
                targetCar = Singleton<CarManager>.Instance.GetNearestEnemyCar(this);
                if (targetCar)
                {
                    targetCarController = targetCar.GetComponent<CarBase>();
                }
                break;
        }
        if (gametype != GameType.Deathmatch)
        {
            pathCurve = new CubicBezierCurve();
            // ballTrans must already be set by the switch above; this needs a ball in every
            // non-deathmatch mode.
            ballRigidbody = ballTrans.GetComponent<Rigidbody>();
        }

        switch (aiType)
        {
            case AIType.Easy:
                reactionTime = 0.24f;
                break;
            case AIType.Mid:
                reactionTime = 0.20f;
                break;
            case AIType.Hard:
                reactionTime = 0.16f;
                break;
            case AIType.Hell:
                reactionTime = 0.12f;
                break;
        }
        // After jitter, Easy lands in 0.18 to 0.30 s and Hell in 0.06 to 0.18 s. An unmatched
        // aiType keeps 0.1 plus or minus 0.06.
        reactionTime += Random.Range(-0.06f, 0.06f);
    }

    private void InitCar()
    {
        carTrans = transform;
        carRigidbody = carTrans.rigidbody;

        steerSpeed = 0.4f;
        steerReleaseSpeed = 0.3f;
        steerSpeedOnVel = 0.1f;
        steerReleaseSpeedOnVel = 0.0f;
        if (teamColor == TeamColor.Blue)//blue, doore on top
        {
            // These overwrite the field initialisers. Blue attacks toward +y and red toward -y,
            // with goal lines at plus or minus 95.
            targetDoorPos = new Vector2(0.0f, 95.0f);
            myDoorPos = new Vector2(0.0f, -95.0f);
            myDoorForward = new Vector2(0.0f, 1.0f);
        }
        else// red , door on bottom
        {
            targetDoorPos = new Vector2(0.0f, -95.0f);
            myDoorPos = new Vector2(0.0f, 95.0f);
            myDoorForward = new Vector2(0.0f, -1.0f);
        }
    }

    #region FSM相关
    private void InitGoalKeeperState()
    {
        fsmSystem = new FSMSystem();
        var state = new GoalKeeperBasicState(this);
        fsmSystem.AddState(state);
    }

    private void InitAttackPlayerState()
    {
        fsmSystem = new FSMSystem();
        var state = new AttackPlayerState(this);
        fsmSystem.AddState(state);
    }
    
    /// <summary>
    /// 球进了，重新获得ball
    /// </summary>
    /// <param name="ball"></param>
    public override void OnGoaled(Transform ball)
    {
        if (GameManager.instance.gameType == GameType.ShotBallsMatch && ballTrans == ball)
        {
            Transform newball = Singleton<PitchManager>.Instance.FindNearestBall(mTransform, teamColor);
            // If no ball is found, the old references are kept.
            if (newball)
            {
                ballTrans = newball;
                ballRigidbody = ballTrans.GetComponent<Rigidbody>();
            }
        }
    }
    #endregion

    protected override void DoUpdate()
    {
        // During replay base.DoUpdate is skipped too, so the car gets no input updates.
        if (Singleton<Replay>.Instance.isReplay)
        {
            return;
        }
        if (isInTut)
        {
            CalcValue();
            TutMove();
        }
        else if (IsTimeToAction() || throttleInput < 0.01f)
        {
            CalcValue();
            if (gametype == GameType.Deathmatch)
            {
                UpdateDeathmatch();
            }
            else
            {
                fsmSystem.Update();
            }
            CheckProp();

            SetInput();
        }

        base.DoUpdate();
    }

    private void CalcValue()
    {
        carPos3D = carTrans.position;
        carForward3D = carTrans.forward;

        carPos2D.x = carPos3D.x;
        carPos2D.y = carPos3D.z;

        carForward2D.x = carForward3D.x;
        carForward2D.y = carForward3D.z;
        carForward2D.Normalize();

        if (gametype == GameType.Deathmatch)
        {
            // In deathmatch the ball fields are never refreshed.
            return;
        }

        ballPos3D = ballTrans.position;
        ballVec3D = ballRigidbody.velocity;

        ballPos2D.x = ballPos3D.x;
        ballPos2D.y = ballPos3D.z;
        ballVec2D.x = ballVec3D.x;
        ballVec2D.y = ballVec3D.z;
        ballSpeed = ballVec2D.magnitude;
        // A stationary ball gets a zero direction instead of dividing by zero.
        ballDir2D = ballSpeed > 0.0f ? ballVec2D / ballSpeed : Vector2.zero;

        carBallDist = (ballPos2D - carPos2D).magnitude;

        carToBall2D_N = (ballPos2D - carPos2D) / carBallDist;
        ballToDoor_N = (targetDoorPos - ballPos2D).normalized;
    }

    /// <summary>
    /// 判断ai下次动作的时间，取消每帧ai状态判定
    /// </summary>
    /// <returns></returns>
    internal bool IsTimeToAction()
    {
        // Calling this reschedules the next action, so it should be called once per decision. The
        // strict comparison starts true, because nextActionTime begins at 0.
        bool isTime = (nextActionTime < Time.time);
        if (isTime)
        {
            nextActionTime = Time.time + reactionTime;
        }
        return isTime;
    }
    /// <summary>
    /// 判断ai下次思考决策的时间
    /// </summary>
    /// <returns></returns>
    internal bool IsTimeToDecision()
    {
        bool isTime = (nextDecisionTime < Time.time);
        if (isTime)
        {
            nextDecisionTime = Time.time + decisionTime;
        }
        return isTime;
    }

    private void SetInput()
    {
        if (targetSpeed < 0.1f)
        {
            steerInput = throttleInput = 0.0f;
            return;
        }

        Vector2 carToTarget = (targetPos - carPos2D).normalized;
        //calc angle
        float angle = Vector2.Angle(carForward2D, carToTarget);
        float sign = 1.0f;
        // Past 160 degrees the target is nearly behind, so the current steering sign is kept to
        // avoid flipping between full left and full right each decision. Mathf.Sign(0) is 1, so a
        // centred wheel turns right.
        if (angle > 160.0f)
        {
            sign = Mathf.Sign(steerInput);
        }
        else
        {
            float cross = Cross2D(carForward2D, carToTarget);
            // A positive cross product means the target lies to the left in the x/z plane, which
            // gives a negative (left) steer.
            sign = cross >= 0 ? -1 : 1;
        }
        if (angle > 170.0f && sign * steerInput < 0.0f)
        {
            sign = -sign;
        }

        // Steering is proportional to the angle up to full lock. Example: 15 degrees with a 30
        // degree maximum gives 0.5.
        steerInput = sign * Mathf.Clamp01(angle / carSetup.WheelData.MaxSteeringAngle);

        //回条子速度会限制
        float slow = 1.0f;
        if (Mathf.Abs(steerInput) > 0.99f)
        {
            slow = 0.6f;
        }
        else
        {
            // Full lock caps speed at 60% of the limit; otherwise the cap runs from 80% to 100% as
            // steering eases. Example: |steer| 0.5 gives 0.9.
            slow = Mathf.Lerp(0.8f, 1.0f, 1.0f - Mathf.Abs(steerInput));
        }
        float limitSpeedTo = carSetup.EngineData.LimitSpeedTo * slow;
        if (targetSpeed > limitSpeedTo)
        {
            targetSpeed = limitSpeedTo;
        }

        // gap is in km/h. More than 10 over coasts at 0, up to 10 over holds 0.1, more than 10
        // under is full throttle.
        float gap = carEngine.SpeedAsKM - targetSpeed;
        if (gap > 0.0f)
        {
            if (gap > 10.0f)
            {
                throttleInput = 0.0f;
            }
            else
            {
                throttleInput = 0.1f;
            }
        }
        else
        {
            if (gap < -10.0f)
            {
                throttleInput = 1.0f;
            }
            else
            {
                // Linear between the bands: gap 0 gives 0.5 and gap -10 gives 1.0, meeting the
                // full-throttle branch.
                throttleInput = (10.0f - gap) / 20.0f;
            }
        }
    }

    /// <summary>
    /// go to hit ball
    /// should kick to door
    /// </summary>
    internal void CurveKickBall()
    {
        targetPos = ballPos2D;
        if (ballSpeed > 2.0f && carBallDist > 5.0f)
        {
            PredictBallPos();
        }

        targetSpeed = carSetup.EngineData.LimitSpeedTo;

        //根据距离调整不同轨迹点
        if (carBallDist > 10.0f && Mathf.Abs(targetPos.y) < 95.0f)
        {
            float d = (carPos2D - targetPos).magnitude;

            pathCurve.p0 = carPos2D;
            pathCurve.p1 = carPos2D + carForward2D * d * 0.1f;
            pathCurve.p2 = targetPos + ballDir2D * d * 0.1f;
            pathCurve.p1 += (pathCurve.p2 - pathCurve.p1) * 0.2f;
            pathCurve.p3 = targetPos;

            // The curve parameter rises as the car closes in, floored at 0.1. Example: distance 20
            // gives 0.6, and 45 or more gives 0.1.
            float distort = Mathf.Max(0.1f, 1.0f - carBallDist / 50.0f);

            pathCurve.Interpolate(distort, out targetPos);
        }
    }

    /// <summary>
    /// Distance from the ball to the mouth of my door: x beyond plus or minus 18 and y short of the
    /// plus or minus 95 line. Example: ball (25, 80) with my door at +95 gives sqrt(7*7 + 15*15),
    /// about 16.6.
    /// </summary>
    public float GetBallDoorMDist()//球离最近的门的距离
    {
        float xDist = 0;
        if (ballPos2D.x < -18)
        {
            xDist = -18 - ballPos2D.x;
        }
        else if (ballPos2D.x > 18)
        {
            xDist = ballPos2D.x - 18;
        }
        float yDist = 0;
        if (myDoorPos.y > 0)
        {
            if (ballPos2D.y < 95)
            {
                yDist = 95 - ballPos2D.y;
            }
        }
        else
        {
            if (ballPos2D.y > -95)
            {
                yDist = ballPos2D.y + 95;
            }
        }
        return Mathf.Sqrt(xDist * xDist + yDist * yDist);
    }

    /// <summary>
    /// kick to door from side
    /// </summary>
    /// <returns></returns>
    public void SideKickBall()
    {
        //好像不能修正球的方向，但球的方向是在不停的变动的，无法靠SideKickBall修正，所以这边不修正方向
        targetPos = ballPos2D - ballToDoor_N * HitDistance;

        // rotVec is ballToDoor_N turned 90 degrees. The sign of dir tells which side of the
        // ball-door line the car is on, and subtracting Mathf.Sign(dir) * rotVec pushes the
        // control points out to the car's own side. The path then swings wide and arrives behind
        // the ball facing the door.
        var rotVec = new Vector2(-ballToDoor_N.y, ballToDoor_N.x);
        var dir = Vector2.Dot(rotVec, carToBall2D_N);

        pathCurve.p0 = carPos2D;
        pathCurve.p1 = carPos2D + (carForward2D * 0.5f - Mathf.Sign(dir) * rotVec * 0.5f) * carBallDist * 0.1f;
        pathCurve.p2 = targetPos - Mathf.Sign(dir) * rotVec * Mathf.Max(20.0f, carBallDist * 0.5f) - ballToDoor_N * 20.0f;
        pathCurve.p2 += (pathCurve.p1 - pathCurve.p2) * 0.4f;
        pathCurve.p3 = targetPos;
        float distort = Mathf.Max(0.1f, 1.0f - carBallDist / 30.0f);

        targetSpeed = carSetup.EngineData.LimitSpeedTo;
    }

    /// <summary>
    /// go to target door
    /// </summary>
    /// <returns>success</returns>
    internal bool MoveToDoor()
    {
        targetPos = myDoorPos;
        float sqrDist = (myDoorPos - carPos2D).sqrMagnitude;
        if (sqrDist < 1.0f)
        {
            return true;
        }
        if (sqrDist >= 100.0f)
        {
            targetSpeed = 70.0f;
        }
        else
        {
            targetSpeed = Mathf.Max(Mathf.Abs(myDoorPos.y - carPos2D.y) * 1.2f, 25.0f);
        }

        return false;
    }

    internal bool GoalKeeperMoveToDoor()
    {
        targetPos = myDoorPos;
        float gapY = carPos2D.y - targetPos.y;
        //到我的门，并且朝向我的门
        float dot = Vector2.Dot(carForward2D, myDoorForward);
        // Done when within 10 of the goal line on y and facing out of the goal; a dot above 0.3 is
        // within about 72 degrees.
        if (Mathf.Abs(gapY) < 10.0f && dot > 0.3f)
        {
            goalKeeper = 2;
            targetSpeed = 0.0f;
            return true;
        }

        float d = (targetPos - carPos2D).magnitude;
        Vector2 p1, p2;
        // goalKeeper records the branch taken (2 arrived, 3 beyond the goal line, 4 in front of
        // it).
        if (Mathf.Abs(carPos2D.y) > Mathf.Abs(targetPos.y))//跑到门的前方，再往门靠
        {
            goalKeeper = 3;
            p2 = targetPos;
            p2.y += 10.0f * Mathf.Sign(myDoorPos.y);
            p1 = carPos2D + carForward2D;
        }
        else//在门的外侧，先到门的更外侧，再往门中间靠
        {
            goalKeeper = 4;
            Vector2 dirX = new Vector2(1.0f, 0.0f);
            if (carPos2D.x > 0)
            {
                dirX.x = -1.0f;
            }
            p1 = carPos2D;
            p2 = targetPos;
            p2.y += 10.0f * Mathf.Sign(myDoorPos.y);
            // dirX points toward the centre, so subtracting moves p2 out to the car's side by half
            // the distance.
            p2 -= dirX * d * 0.5f;
        }

        pathCurve.p0 = carPos2D;
        pathCurve.p1 = p1;
        pathCurve.p2 = p2;
        pathCurve.p3 = targetPos;

        float distort = Mathf.Max(0.1f, 1.0f - d / 50.0f);
        pathCurve.Interpolate(distort, out targetPos);

        //检测
        float sqrDist = (myDoorPos - carPos2D).sqrMagnitude;
        if (sqrDist >= 15.0f * 15.0f)
        {
            targetSpeed = 70.0f;
        }
        else
        {
            targetSpeed = Mathf.Max(Mathf.Abs(myDoorPos.y - carPos2D.y) * 1.2f, 25.0f);
        }

        return false;
    }

    internal void Ready()
    {
        PredictBallPos();
        float dist = (myDoorPos - carPos2D).magnitude;
        // The predicted ball point is projected to a circle around my door with radius equal to
        // the car's door distance plus 3. The keeper stays on the door-ball line and edges 3 units
        // outward, creeping at 3.5.
        targetPos = myDoorPos + (targetPos - myDoorPos).normalized * (dist + 3.0f);
        dist = (carPos2D - targetPos).magnitude;
        if (dist < 1.0f)
        {
            targetSpeed = 0.0f;
        }
        else
        {
            targetSpeed = 3.5f;
        }
    }

    private bool IsBallStopInMiddle()
    {
        return ballSpeed < 5.0f && Mathf.Abs(ballPos2D.y) < 20.0f;
    }

    /// <summary>
    /// 车是否在自己门和球之间，不是球也没问题，出了问题，让球静止再用这个回门
    /// </summary>
    /// <returns></returns>
    internal bool IsCarBetweenDoorBall()
    {
        // True when the car's y distance to the target door is at most the ball's plus 2. Example:
        // target door at 95, ball at y 50, car at y 60 gives 47 >= 35, true.
        return Mathf.Abs(ballPos2D.y - targetDoorPos.y) + 2.0f >= Mathf.Abs(carPos2D.y - targetDoorPos.y);
    }

    /// <summary>
    /// 球在朝目标门移动
    /// </summary>
    /// <returns></returns>
    internal bool IsBallMoveToDoor()
    {
        // Only the y component is tested; a ball with zero y velocity counts as not moving to the
        // door.
        return (ballToDoor_N.y * ballVec2D.y > 0);
    }

    /// <summary>
    /// 准备从球后面用车体挡住球
    /// be on BallBack,to handle collision
    /// </summary>
    /// <returns></returns>
    internal void BackKickBall()
    {
        // The hit point is HitDistance (2.5) behind the ball on the line from the target door
        // through the ball.
        targetPos = ballPos2D - ballToDoor_N * HitDistance;

        var rotVec = new Vector2(-ballToDoor_N.y, ballToDoor_N.x);
        var dir = Vector2.Dot(rotVec, carToBall2D_N);

        pathCurve.p0 = carPos2D;
        pathCurve.p1 = carPos2D + (carForward2D * 0.5f - Mathf.Sign(dir) * rotVec * 0.5f) *
                    carBallDist * 0.1f;
        pathCurve.p2 = targetPos - Mathf.Sign(dir) * rotVec * Mathf.Max(20.0f, carBallDist * 0.5f) - ballToDoor_N * 20.0f;
        pathCurve.p3 = targetPos;
        float distort = Mathf.Max(0.1f, 1.0f - carBallDist / 30.0f);
        pathCurve.Interpolate(distort, out targetPos);
    }


    /// <summary>
    /// 从侧面击球攻门
    /// </summary>
    /// <returns></returns>
    internal void AttackHitFromSide()
    {
        //根据球速度预测时间，修正球的位置
        PredictBallPos();

        //左侧边界打左
        //右侧边界打右
        Vector2 normal = -new Vector2(1.0f, 0.0f) * Mathf.Sign(carToBall2D_N.x);
        targetPos = targetPos + normal * HitDistance;
        pathCurve.p0 = carPos2D;
        pathCurve.p1 = carPos2D + carForward2D * carBallDist * 0.1f;
        pathCurve.p2 = targetPos + normal * 0.5f * carBallDist;
        pathCurve.p1 += (pathCurve.p2 - pathCurve.p1) * 0.3f;
        pathCurve.p3 = targetPos;

        float distort = Mathf.Max(0.1f, 1.0f - carBallDist / 50.0f);

        pathCurve.Interpolate(distort, out targetPos);
    }

    /// <summary>
    /// 准备攻门
    /// </summary>
    internal void PrepareToAttack()
    {
        PredictBallPos();
        // x is clamped to plus or minus 40.
        if (targetPos.x > 40.0f)
        {
            targetPos.x = 40.0f;
        }
        else if (targetPos.x < -40.0f)
        {
            targetPos.x = -40.0f;
        }
        if (teamColor == TeamColor.Blue)
        {
            // The aim is 25 behind the predicted ball in the attack direction but never ahead of
            // the car, so the car only holds or falls back. Equal y gives speed 0, which SetInput
            // treats as stop.
            targetPos.y = Mathf.Min(targetPos.y - 25.0f, carPos2D.y);
        }
        else
        {
            targetPos.y = Mathf.Max(targetPos.y + 25.0f, carPos2D.y);
        }

        targetSpeed = Mathf.Abs(targetPos.y - carPos2D.y) * 2;
    }

    /// <summary>
    /// 防卫
    /// </summary>
    internal void Defense()
    {
        PredictBallPos();

        Vector2 offset = myDoorPos - targetPos;
        // The target is halfway between the predicted ball and my door, kept at least 15 toward
        // the centre on x from the ball.
        targetPos = targetPos + offset * 0.5f;
        if (ballPos2D.x > 0.0f && ballPos2D.x - targetPos.x < 15.0f)
        {
            targetPos.x = ballPos2D.x - 15.0f;
        }
        if (ballPos2D.x < 0.0f && targetPos.x - ballPos2D.x < 15.0f)
        {
            targetPos.x = ballPos2D.x + 15.0f;
        }
        if (teamColor == TeamColor.Blue)
        {
            targetPos.y -= 20.0f;
            // After the 20 unit shift toward the own side, y is capped at plus or minus 90, inside
            // the 95 goal line.
            targetPos.y = Mathf.Max(-90.0f, targetPos.y);
        }
        else
        {
            targetPos.y += 20.0f;
            targetPos.y = Mathf.Min(90.0f, targetPos.y);
        }
    }

    internal void TryGoal()
    {
        targetPos = ballPos2D;
        if (ballSpeed > 1.0f && carBallDist > 10.0f)
        {
            PredictBallPos();
        }

        targetPos = targetPos - ballToDoor_N * HitDistance;

        //判断自车和球的状态信息，是否在自己的队伍内，如果在发射位置是不是在自己的队伍内
        if (!isInMyZone(ballPos2D.y))
        {
            pathCurve.p0 = carPos2D;
            pathCurve.p2 = targetPos - ballToDoor_N * carBallDist * 0.4f;
            pathCurve.p1 = carPos2D + carForward2D * carBallDist * 0.1f;
            pathCurve.p1 += (pathCurve.p2 - pathCurve.p1) * 0.3f;
            pathCurve.p3 = targetPos;

            float distort = Mathf.Max(0.1f, 1.0f - carBallDist / 50.0f);

            pathCurve.Interpolate(distort, out targetPos);
        }
    }

    internal void MoveToBall()
    {
        targetPos = ballPos2D;
    }

    private bool isInMyZone(float z)
    {
        // Red is true below -30 and blue above +30; the middle band between -30 and 30 is in
        // neither zone.
        if ((teamColor == TeamColor.Red && z < -30) ||
            (teamColor == TeamColor.Blue && z > 30))
        {
            return true;
        }
        return false;
    }

    internal void DierectKickBall()
    {
        targetPos = ballPos2D;

        if (ballSpeed > 2.0f && carBallDist > 5.0f)
        {
            PredictBallPos();
        }


        targetSpeed = carSetup.EngineData.LimitSpeedTo;
    }

    private void PredictBallPos()
    {
        // Closing time is estimated as distance over (60 - v), where v is the ball's speed along
        // the ball-to-car line. Example: distance 30 with v = 0 gives 0.5 s, so a ball at (0,0)
        // moving at (10,0) is aimed for at (5,0).
        float v = Vector2.Dot(ballVec2D, -carToBall2D_N);
        //car max speed 60
        float timeOffset = carBallDist / (60.0f - v);
        targetPos = ballPos2D + ballVec2D * timeOffset;
    }

    private float Cross2D(Vector2 from, Vector2 to)
    {
        return from.x * to.y - from.y * to.x;
    }

    private bool CalcBallGoalPos(ref Vector2 pos)
    {
        //ball is not moving to my goal
        if (Mathf.Abs(ballVec2D.y) < 1.0f)
        {
            return false;
        }

        //ball moving to goal
        float mult = (myDoorPos.y - ballPos2D.y) / ballVec2D.y;
        if (mult < 0.0f)//面向球队，不是做无用功
        {
            return false;
        }
        float x = ballPos2D.x + ballVec2D.x * mult;
        if (Mathf.Abs(x) > 18.0f)//currently we assume goalSize 34 width,18 is half of the goal
        {
            return false;
        }

        pos.x = x;
        pos.y = myDoorPos.y;

        return true;
    }

    private void UpdateDeathmatch()
    {
        // A dead target is swapped for the nearest living enemy. With none left, targetPos keeps
        // its last value.
        if (targetCar && targetCarController.isDead)
        {
            targetCar = Singleton<CarManager>.Instance.GetNearestEnemyCar(this);
            if (targetCar)
            {
                targetCarController = targetCar.GetComponent<CarBase>();
            }
        }
        if (targetCar)
        {
            targetPos3D = targetCar.position;
            MoveToPos(targetCar.position);
        }
    }

    /// <summary>
    /// move to deathmatch battle area
    /// </summary>
    /// <param name="pos3D"></param>
    public void MoveToPos(Vector3 pos3D)
    {
        targetPos.x = pos3D.x;
        targetPos.y = pos3D.z;

        targetSpeed = carSetup.EngineData.LimitSpeedTo;
    }



    private void InitCarProp()
    {
        switch (aiType)
        {
            case AIType.Easy:
                checkGap = 5.0f;
                getPropGap = 60.0f;
                break;
            case AIType.Mid:
                checkGap = 3.0f;
                getPropGap = 40.0f;
                break;
            case AIType.Hard:
                checkGap = 1.5f;
                getPropGap = 20.0f;
                break;
            case AIType.Hell:
                checkGap = 1.0f;
                getPropGap = 10.0f;
                break;
        }
        //第一次拿道具，延迟3-6秒
        nextCheckTime = Time.time + checkGap + Random.Range(3.0f, 6.0f);
        nextGetPropTime = Time.time + getPropGap +Random.Range(0.0f,10.0f);
    }

    /// <summary>
    /// ai判断道具使用
    /// </summary>
    private void CheckProp()
    {
        if (Time.time < nextCheckTime)
        {
            return;
        }
        // The timer advances before acquisition, so a prop granted here can be used in the same
        // call. Props whose condition fails are kept for a later check.
        nextCheckTime = Time.time + checkGap + Random.Range(0.0f, 2.0f);//checktime + 0-2秒
        //检测获得道具
        AIGetProp();
        if (carProps.currentProp == PropType.NULL)
        {
            return;
        }
        switch (carProps.currentProp)
        {
            case PropType.Shield:
            case PropType.Claw:
            case PropType.SolidDoor:
            case PropType.TimeStop:
                carProps.UseCurrentProp();
                break;
            case PropType.Missile:
                if (Singleton<CarManager>.Instance.IsCarInFront(this))
                {
                    carProps.UseCurrentProp();
                }
                break;
            case PropType.Ice:
            case PropType.Wave:
                if (Singleton<CarManager>.Instance.IsCarNear(this, 30.0f))
                {
                    carProps.UseCurrentProp();
                }
                break;
            case PropType.Spike:
                carProps.UseCurrentProp();
                break;
            case PropType.SeekMissile:
                if (Singleton<CarManager>.Instance.IsCarNear(this, 60.0f))
                {
                    carProps.UseCurrentProp();
                }
                break;
            case PropType.Mine:
                carProps.UseCurrentProp();
                break;

        }
    }

    private void AIGetProp()
    {
        if (Time.time < nextGetPropTime)
        {
            return;
        }
        // The timer advances even while a prop is held, so holding one delays the next grant by a
        // full gap.
        nextGetPropTime = Time.time + getPropGap + Random.Range(0.0f,3.0f);//gap + 0-3秒

        if (carProps.currentProp != PropType.NULL)
        {
            return;
        }

        int idx = 0;
        PropType p = PropType.NULL;
        switch (aiType)
        {
            case AIType.Easy:
                // The integer Random.Range excludes its upper bound, so idx is always a valid
                // index. An unmatched aiType passes PropType.NULL.
                idx = Random.Range(0, easyProps.Length);
                p = easyProps[idx];
                break;
            case AIType.Mid:
                idx = Random.Range(0, midProps.Length);
                p = midProps[idx];
                break;
            case AIType.Hard:
                idx = Random.Range(0, hardProps.Length);
                p = hardProps[idx];
                break;
            case AIType.Hell:
                idx = Random.Range(0, hellProps.Length);
                p = hellProps[idx];
                break;
        }
        carProps.OnGetProp(p);
    }

    #region 教学相关
    public void TutMove()
    {
        // The Vector3 converts implicitly to Vector2, dropping z, so the target is (0, 15).
        targetPos = new Vector3(0.0f, 15.0f);
        float sqrDist = (carPos2D - targetPos).sqrMagnitude;
        if (sqrDist > 10.0f * 10.0f)
        {
            targetSpeed = 70.0f;
        }
        else
        {
            targetSpeed = 10.0f;
        }
        // On arrival within 1 unit the tutorial is told, normal AI resumes, and the car is
        // stopped.
        if (sqrDist < 1.0f)
        {
            Singleton<TutorialManager>.Instance.FinishedAIMove();
            isInTut = false;
            StopCar();
        }
        else
        {
            SetInput();
        }
    }

    public void StartTutMove()
    {
        StartCar();
        isInTut = true;
    }
    #endregion
}
