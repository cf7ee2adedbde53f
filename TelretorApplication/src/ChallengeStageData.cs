/*
 * Describes one stage's track as an ordered list of challenge patterns plus the plate positions
 * they produce. buildChallenge runs the patterns in list order and gives each a reference to this
 * object, so they share the running position, the index counter and the stage number. Each
 * pattern's plates are appended in turn. The first plate is then marked as the stage start and the
 * last as the stage end. BuildDes gathers the stage name and each pattern's description lines.
 */
using System;
using System.Collections.Generic;
using Telretor.Application.Entities;
using UnityEngine;

namespace Telretor.Application {
    [Serializable]
    public class ChallengeStageData {
        public string name;
        public Vector3 position;
        public List<ChallengePattern> challengePatterns = new List<ChallengePattern>();
        public List<PlatePosition> platePositions = new List<PlatePosition>();
        public int indexCounter;
        public int stage;

        public ChallengeStageData BuildPattern(Pattern pattern, PatternDifficult difficult, int plates) {
            return this;
        }

        /// <summary>
        /// The index wraps with modulo, so with 5 positions, i = 7 returns position 2.
        /// </summary>
        public PlatePosition GetPlatePosition(int i) {
            return platePositions[i % platePositions.Count];
        }

        /// <summary>
        /// challengeStageData must be set before init and buildChallenge, because patterns read and
        /// advance its position, indexCounter and stage. The list is not cleared first, so at least
        /// one plate must result or the [0] access throws.
        /// </summary>
        public ChallengeStageData buildChallenge() {
            foreach (var challengePattern in challengePatterns) {
                challengePattern.challengeStageData = this;
                challengePattern.init();
                platePositions.AddRange(challengePattern.buildChallenge());
            }

            // Each entry is read, changed and written back so the change is stored in the list;
            // the start plate's x is reset to 0.
            var position = platePositions[0];
            position.plateType = PlateType.BEGIN_STAGE;
            position.position.x = 0;
            platePositions[0] = position;

            position = platePositions[platePositions.Count - 1];
            position.plateType = PlateType.END_STAGE;
            platePositions[platePositions.Count - 1] = position;

            return this;
        }

        public List<string> BuildDes() {
            var list = new List<string>();
            list.Add(name);
            foreach (var challengePattern in challengePatterns) {
                list.AddRange(challengePattern.BuildDes());
            }

            return list;
        }
    }
}
