/*
 * PatternMap sorts pattern kinds into four difficulty tiers. ChallengePattern is the base
 * generator for one run of plates in a stage. Its buildChallenge creates the plates one by one and
 * advances the owning stage's shared position and index counter. It gets each plate's offset from
 * the overridable buildPosition and decorates inner plates through AddDecoration. Subclasses can
 * override init, buildPosition, GetScale and AddDecoration.
 */
using System;
using System.Collections.Generic;
using Telretor.Application.Entities;
using UnityEngine;

namespace Telretor.Application {
    public class PatternMap {
        public static Pattern[] begin = new[] {
            Pattern.START,
        };

        public static Pattern[] easy = new[] {
            Pattern.STAIR,
            Pattern.STRETCH,
            Pattern.ZIGZAG,
        };

        public static Pattern[] medium = new[] {
            Pattern.WARMUP,
            Pattern.SWITCH,
            Pattern.SNACKE,
        };

        public static Pattern[] hard = new[] {
            Pattern.MOVING,
            Pattern.STRESS,
            Pattern.DOUBLE_SNACKE,
        };
    }

    [Serializable]
    public class ChallengePattern {
        /// <summary>
        /// Excluded from serialization; ChallengeStageData.buildChallenge assigns it before init
        /// runs.
        /// </summary>
        [NonSerialized] public ChallengeStageData challengeStageData;
        public int plates;
        public ChallengeAttribute attribute;
        public PatternDifficult difficult;
        public List < PlatePosition > platePositions = new List<PlatePosition>();

        /// <summary>
        /// This run state persists across AddDecoration calls, so consecutive plates share one
        /// point run.
        /// </summary>
        private bool hasPoint;
        private int pointLength;
        private int pointCounter;

        public float lastX;
        public int dir;

        public virtual void init() {
        }

        public virtual float GetScale() {
            return 1f;
        }

        /// <summary>
        /// Point runs take priority over other decorations. Otherwise a plate may get a spike, and
        /// failing that a coin with 40% chance.
        /// </summary>
        public virtual PlatePosition AddDecoration(int i, PlatePosition platePosition) {
            bool added = false;
            // A run can start only after more than 2 plates exist in this pattern, with 50%
            // chance, and its length is drawn from 2 up to the current plate count.
            if (!hasPoint) {
                if (platePositions.Count > 2) {
                    hasPoint = Math.Probably(50);
                    if (hasPoint) {
                        pointLength = Math.Random(2, platePositions.Count);
                        pointCounter = 0;
                    }
                }
            }
            // The plate that ends the run is still marked. With pointLength 2, the counter reaches
            // 1, 2 and then 3, so three plates get points.
            if (hasPoint) {
                pointCounter++;
                if (pointCounter > pointLength) {
                    hasPoint = false;
                }
                platePosition.decorationType = DecorationType.POINT;
                added = true;
            }

            if (!added) {
                // Spike chance grows by 5 per difficulty level, starting at 5 for the first enum
                // value, plus a stage term from Math.Range on stage/5 bounded by 20 and 50.
                if (Math.Probably(5*((int) difficult+1) + Math.Range(challengeStageData.stage/5, 20, 50))) {
                    platePosition.decorationType = DecorationType.SPIKE;
                    added = true;
                }
                else if (Math.Probably(40)) {
                    platePosition.decorationType = DecorationType.COIN;
                    added = true;
                }
            }


            return platePosition;
        }

        public virtual List<string> BuildDes() {
            var list = new List<string>();
            list.Add("difficult:" + difficult);
            list.Add("X:" + attribute.distanceX);
            list.Add("Z:" + attribute.distanceZ);
            return list;
        }

        /// <summary>
        /// The list is cleared so a rebuild does not duplicate plates. The plate spacing is
        /// distanceZ times space.z, for example 2 × 1.5 = 3.
        /// </summary>
        public virtual List<PlatePosition> buildChallenge() {
            platePositions.Clear();
            var distanceZ = attribute.distanceZ * attribute.space.z;
            for (var i = 0; i < plates; i++) {
                var platePosition = new PlatePosition();
                platePosition.pattern = this;
                platePosition.plateType = PlateType.STACK;
                platePosition.actionType = PlateActionType.STATIC;
                platePosition.decorationType = DecorationType.NONE;
                platePosition.position = buildPosition();
                platePosition.index = challengeStageData.indexCounter;
                platePosition.distance = distanceZ;
                // The first and last plates are left undecorated.
                if (i != 0 && i != plates - 1) {
                    platePosition = AddDecoration(i, platePosition);
                }
                platePositions.Add(platePosition);
                // The stage advances by spacing × scale.z per plate, and its x follows the plate
                // just built.
                challengeStageData.position.z += distanceZ * attribute.scale.z;
                challengeStageData.position.x = platePosition.position.x;
                challengeStageData.indexCounter++;
            }
            return platePositions;
        }

        public virtual Vector3 buildPosition() {
            return Vector3.zero;
        }
    }
}
