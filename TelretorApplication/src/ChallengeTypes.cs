/*
 * Defines the serializable per-plate layout record and the enums the plate generator switches on
 * to choose each plate's decoration, movement and stage scaling.
 */
using System;
using UnityEngine;

namespace Telretor.Application
{
    /// <summary>
    /// One plate's entry in a stage. The generator places the plate at position; for a MOVE plate
    /// it waits delay seconds, then tweens it distanceMoveX along X over duration seconds.
    /// </summary>
    [Serializable]
    public struct PlatePosition
    {
        public ChallengePattern pattern;
        public PlateType plateType;
        public PlateActionType actionType;
        public DecorationType decorationType;
        public Vector3 position;
        public int index;
        public float distance;
        public float duration;
        public float delay;
        public float distanceMoveX;
    }

    [Serializable]
    public struct ChallengeAttribute
    {
        public Vector3 scale;
        public Vector3 space;
        public float distanceX;
        public float distanceZ;
    }

    public enum Pattern { START, STAIR, STRETCH, ZIGZAG, WARMUP, SWITCH, SNACKE, MOVING, STRESS, DOUBLE_SNACKE, LINE }

    public enum PatternDifficult { BEGIN, EASY, MIDIUM, HARD }

    public enum PlateType { STACK, BEGIN_STAGE, END_STAGE }

    public enum PlateActionType { STATIC, MOVE }

    public enum DecorationType { NONE, POINT, SPIKE, COIN, COLOR }

    /// <summary>
    /// Skin indexes (plate id - 2002); COLOR is the colour skin, plate 2003.
    /// </summary>
    public static class ENVIRONMENT
    {
        public const int COLOR = 1;
    }
}
