/*
 * Builds the current stage's plates in order from its platePositions list, one pooled
 * Entities.Plate per entry. Reset rewinds the index and position and gives the counter the level's
 * plate count. State adds the end-of-list check to the base condition. Create builds the next
 * plate and keeps going while the plate just built moves. Each plate is placed, scaled and given
 * its decoration and its movement.
 */
using UnityEngine;
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;

using Telretor.Platform;

namespace Telretor.Application.Generators
{
    public class Plate : Components
    {
        [Header("Component settings")]
        public Settings settings;

        protected int index;

        protected bool decorations;
    
        public PlatePosition currentPosition;

        private float timeStep;

        private float totalTime;
    
        public override void Reset()
        {
            base.Reset();

            index = 0;
            // The base position starts at x 0, y -0.4, z 0; CreatePlate then keeps its z at the z
            // of the last plate placed.
            position.x = 0;
            position.y = -0.4f;
            position.z = 0;
            ResetFirstPosition();
            controller.generator.components.plate.currentPosition.position.x = 0;
            controller.generator.components.plate.currentPosition.position.z = 0;

            controller.counter.ResetLevelProgress(GetTotalPlate());

            controller.cameras.main.UpdateColor();
        }

        public ChallengeStageData GetCurrentStage()
        {
            return controller.controllers.challenges.GetStageData(controller.counter.values.level);
        }

        public int GetTotalPlate()
        {
            return GetCurrentStage().platePositions.Count;
        }

        private int GetValue(string key)
        {
            return Platform.Firebase.Parameters.GetInt(key);
        }

        public virtual void ResetFirstPosition()
        {
            SongData currentSong = controller.controllers.songs.GetCurrentLevel();

            timeStep = 60 / currentSong.bpm;
            totalTime = currentSong.start - timeStep;
        }

        public override bool State()
        {
            return base.State() && index < GetTotalPlate();
        }

        private PlatePosition CreatePlate(int index)
        {
            Entities.Plate plate = (Entities.Plate)controller.elements.plate.Create();
            // A pooled plate may still carry children from an earlier use; Reset clears them and
            // recentres X before the new entry is applied.
            plate.Reset();
            plate.SetIndex(index);

            plate.duration = 60 / controller.controllers.songs.GetCurrentLevel().bpm;

            plate.platePosition = GetCurrentStage().platePositions[index];

            Node_Position.SetPosition(plate, plate.platePosition.position);
            position.z = Node_Position.GetPositionZ(plate);

            // This scale starts the plate's pop-in tween. BEGIN_STAGE below restarts it at 3.8,
            // while END_STAGE widens the plate to 3.8 without restarting it.
            plate.SetScale(3);

            // With spaceX 1, coin, point and colour x values are drawn by Math.Random(0.5, -0.5)
            // and spike x values by Math.Random(1, -1); dividing by spaceX leaves them unchanged.
            float spaceX = 1;

            switch (plate.platePosition.decorationType)
            {
                case DecorationType.COIN:
                    Node coinElement = controller.elements.coin.Create();

                    // Decorations become children of the plate, so they move with it and are
                    // destroyed when the plate's next OnCreate or Reset clears its child nodes.
                    Node_Misc.SetParent(coinElement, plate, decorations: false);
                    Node_Position.SetPosition(coinElement, Math.Random(-spaceX / 2 + 1.0, spaceX / 2 - 1.0) / spaceX, 0.3f, 0);

                    break;
                case DecorationType.SPIKE:
                    Node obstacleElement = controller.elements.obstacle.Create();

                    Node_Misc.SetParent(obstacleElement, plate, decorations: false);

                    // Before level 11 a spike sits exactly at x 1 or x -1 (sides -0.5 + 1.5 and
                    // 0.5 - 1.5); from level 11 on, its x comes from the random range.
                    if (controller.counter.values.level < 11)
                    { 
                        double[] sides = new double[] { -spaceX / 2 + 1.5, spaceX / 2 - 1.5 };

                        Node_Position.SetPosition(obstacleElement, Array_Random.Random(sides) / spaceX, 0, 0);
                    }
                    else
                    {
                        Node_Position.SetPosition(obstacleElement, Math.Random(-spaceX / 2 + 1.5, spaceX / 2 - 1.5) / spaceX, 0, 0);
                    }

                    break;
                case DecorationType.COLOR:
                    Node colorElement = controller.elements.color.Create();

                    Node_Misc.SetParent(colorElement, plate,decorations: false);
                    Node_Position.SetPosition(colorElement, Math.Random(-spaceX / 2 + 1.0, spaceX / 2 - 1.0) / spaceX, 0.1f, 0);

                    break;
                case DecorationType.POINT:
                    Node pointElement = controller.elements.point.Create();

                    Node_Misc.SetParent(pointElement, plate,decorations: false);
                    Node_Position.SetPosition(pointElement, Math.Random(-spaceX / 2 + 1.0, spaceX / 2 - 1.0) / spaceX, 0.1f, 0);

                    break;
            }

            switch (plate.platePosition.actionType)
            {
                case PlateActionType.MOVE:
                    StartCoroutine(DelayMove(plate, plate.platePosition));

                    break;
            }

            switch (plate.platePosition.plateType)
            {
                case PlateType.BEGIN_STAGE:
                    plate.SetScale(3.8f, false);

                    break;
                case PlateType.END_STAGE:
                    plate.SetScale(3.8f, true);

                    Node plateDecoration1 = controller.elements.plateDecoration1.Create();
                    Node_Misc.SetParent(plateDecoration1, plate, false);

                    break;
            }

            return plate.platePosition;
        }

        private IEnumerator DelayMove(Entities.Plate element, PlatePosition platePosition)
        {
            yield return new WaitForSeconds(platePosition.delay);

            ChallengeAttribute attr = platePosition.pattern.attribute;


            // Tweens the plate from its stage position to distanceMoveX further along X over
            // duration seconds and yoyos back, with a sine ease in and out.
            element.Sequence
            (
                element.Move
                (
                    platePosition.duration,
                    platePosition.position.x + platePosition.distanceMoveX,
                    platePosition.position.y,
                    platePosition.position.z
                ).SetEase(Ease.InOutSine),
                element.Loops(LoopType.Yoyo)
            );
        }

        public override void Create()
        {
            if (State())
            {
                PlatePosition platePosition = CreatePlate(index++);

                // A MOVE plate pulls in the following entries at once until an entry that is not
                // MOVE has been built. With types STATIC, MOVE, MOVE, STATIC, a call at index 1
                // builds entries 1, 2 and 3. This loop checks only the list bound, not the base
                // State condition.
                while (platePosition.actionType == PlateActionType.MOVE && index < GetTotalPlate())
                {
                    platePosition = CreatePlate(index++);
                }
            }
        }
    }
}
