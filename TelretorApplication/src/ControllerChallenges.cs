/*
 * Builds a list of stages once at start and returns them by stage number, wrapping past the end.
 * BuildPattern turns a Pattern value into one of the nested ChallengePattern subclasses and sets
 * its difficulty, plate count and attributes from settings. Stages 0 to 4 use fixed recipes. Later
 * stages repeat a five-pattern block whose size and difficulty grow with the stage index. Each
 * subclass sets a plate's x in buildPosition using its lastX and dir fields. Its buildChallenge
 * loop then advances challengeStageData's position.z and indexCounter.
 */
using System;
using System.Collections.Generic;
using Telretor.Application.Entities;
using UnityEngine;

namespace Telretor.Application
{
    public class ControllerChallenges : Entity
    {
	    [Header("Challenges settings")]
	    public ChallengeSettings settings;

		[Header("Challenges datas")]
	    public ChallengeStage challengeStage;
	    public PatternDifficult patternDifficult;
	    public int levelplates = 10;

	    [Serializable]
	    public struct ChallengeSettings
	    {
		    public int maxStage;
		    public Vector3 distance;
		    public Vector3 space;
	    }

	    [Serializable]
	    public class ChallengeStage
	    {
		    public List<ChallengeStageData> challenges = new List<ChallengeStageData>();

		    public ChallengeStageData GetChallengeStageData(int index)
		    {
			    // The index wraps by modulo, so with 3 entries index 7 returns entry 1. An empty
			    // list throws on divide by zero, and a negative index leaves a negative remainder
			    // that the list rejects.
			    return challenges[index % challenges.Count];
		    }
	    }

	    public ChallengeStage GetChallengeStage()
	    {
		    return challengeStage;
	    }

	    /// <summary>
	    /// Each pattern gets a fresh attribute with unit scale, so scale.x and scale.z leave steps
	    /// and spacing unchanged. Any Pattern value not listed falls to RandomPattern, so ptn is
	    /// never null when its fields are set.
	    /// </summary>
	    private ChallengePattern BuildPattern(Pattern pattern,PatternDifficult difficult, int plates)
	    {
		    ChallengePattern ptn = null;
		    var attr = new ChallengeAttribute
		    {
			    scale = new Vector3(1, 1, 1),
			    space = settings.space,
			    distanceZ = settings.distance.z,
			    distanceX = settings.distance.x
		    };
		    switch (pattern)
		    {
			    case Pattern.LINE:
				    ptn = new LinePattern();
				    break;
			    case Pattern.MOVING:
				    ptn = new MovingPattern();
				    break;
			    case Pattern.STAIR:
				    ptn = new StairPattern();
				    break;
			    case Pattern.START:
				    ptn = new StartPattern();
				    break;
			    case Pattern.STRESS:
				    ptn = new StressPattern();
				    break;
			    case Pattern.SWITCH:
				    ptn = new SwitchPattern();
				    break;
			    case Pattern.WARMUP:
				    ptn = new WarmUpPattern();
				    break;
			    case Pattern.STRETCH:
				    ptn = new StretchPattern();
				    break;
			    case Pattern.ZIGZAG:
				    ptn = new ZigZagPattern();
				    break;
				case Pattern.SNACKE:
					ptn = new SnakePattern();
					break;
				case Pattern.DOUBLE_SNACKE:
					ptn = new DoubleSnakePattern();
					break;
			    default:
				    ptn = new RandomPattern();
				    break;
		    }
		    ptn.difficult = difficult;
		    ptn.plates = plates;
		    ptn.attribute = attr;
		    return ptn;
	    }

	    /// <summary>
	    /// The (stage+1) multiple-of-3 test runs first, so stage 53 (54 % 3 == 0) takes
	    /// Math.Random(1, 2) even though it is above 50. Stage 51 takes Math.Random(1, 3) and stage
	    /// 10 takes Math.Random(0, 2). The int result is cast straight to PatternDifficult.
	    /// </summary>
	    private PatternDifficult RandomDifficult(int stage)
	    {
			PatternDifficult diff = PatternDifficult.BEGIN;
		    if ((stage+1) % 3 == 0)
		    {
			     diff = (PatternDifficult)Math.Random(1, 2);
		    } else if(stage > 50)
		    {
			     diff = (PatternDifficult)Math.Random(1, 3);
				} else {
				     diff = (PatternDifficult)Math.Random(0, 2);
				}
				return diff;
	    }

	    /// <summary>
	    /// This replaces any challengeStage set in the inspector, so GetStageData returns generated
	    /// stages only after OnStart has run.
	    /// </summary>
	    protected override void OnStart()
	    {
		    buildChallengeStage();
	    }

	    /// <summary>
	    /// Builds one stage per Pattern value, each holding one 8-plate pattern per difficulty. The
	    /// int casts assume both enums are numbered from 0 up to their member count minus one.
	    /// </summary>
	    private void buildChallengeStageTest()
	    {
		    var lenP = Enum.GetNames(typeof(Pattern)).Length;
		    var lenDif = Enum.GetNames(typeof(PatternDifficult)).Length;

		    challengeStage = new ChallengeStage();
		    challengeStage.challenges = new List<ChallengeStageData>();

		    for (int i = 0; i < lenP; i++)
		    {
				ChallengeStageData stage = new ChallengeStageData();
				stage.position = Vector3.zero;
				stage.indexCounter = 0;
				stage.stage = i;

				for (int d = 0; d < lenDif; d++)
				{
					stage.challengePatterns.Add(BuildPattern((Pattern)i, (PatternDifficult)d, 8));
				}

				stage.buildChallenge();
				challengeStage.challenges.Add(stage);
			}
	    }

	    /// <summary>
	    /// Patterns are appended to challengePatterns in order, and stage.buildChallenge runs only
	    /// once the stage's full list is in place. The random draws give a different layout on
	    /// every run.
	    /// </summary>
	    private void buildChallengeStage()
	    {
		    challengeStage = new ChallengeStage();
		    challengeStage.challenges = new List<ChallengeStageData>();

		    // With maxStage 0 the list stays empty, and later GetStageData calls then divide by
		    // zero.
		    for(int i = 0; i < settings.maxStage; i++)
		    {

			    ChallengeStageData stage = new ChallengeStageData();
			    stage.position = Vector3.zero;
			    stage.indexCounter = 0;
			    stage.stage = i;
			    // Stages 0 to 4 are hand-set. Each opens with a LINE pattern of 4, 3, 3, 2 and 2
			    // plates, then draws from PatternMap.begin and easy, adding medium from stage 2
			    // and hard at stage 4.
			    switch (i)
			    {
				    case 0:

					    stage.challengePatterns.Add(BuildPattern(Pattern.LINE,PatternDifficult.BEGIN, 4));
					    stage.challengePatterns.Add(BuildPattern(PatternMap.begin.Random(), PatternDifficult.BEGIN, Math.Random(6,8)));
					    stage.challengePatterns.Add(BuildPattern(PatternMap.easy.Random(), PatternDifficult.BEGIN, Math.Random(2, 4)));

					    break;

						case 1:

					    stage.challengePatterns.Add(BuildPattern(Pattern.LINE,PatternDifficult.BEGIN, 3));
					    stage.challengePatterns.Add(BuildPattern(PatternMap.begin.Random(), PatternDifficult.EASY, Math.Random(3,5)));
					    stage.challengePatterns.Add(BuildPattern(PatternMap.easy.Random(), PatternDifficult.EASY, Math.Random(8, 10)));

					    break;

						case 2:

					    stage.challengePatterns.Add(BuildPattern(Pattern.LINE,PatternDifficult.BEGIN, 3));
					    stage.challengePatterns.Add(BuildPattern(PatternMap.begin.Random(), PatternDifficult.EASY, Math.Random(3,5)));
					    stage.challengePatterns.Add(BuildPattern(PatternMap.easy.Random(), PatternDifficult.EASY, Math.Random(10, 12)));
					    stage.challengePatterns.Add(BuildPattern(PatternMap.medium.Random(), PatternDifficult.EASY, Math.Random(1, 2)));

					    break;

						case 3:

					    stage.challengePatterns.Add(BuildPattern(Pattern.LINE,PatternDifficult.BEGIN, 2));
					    stage.challengePatterns.Add(BuildPattern(PatternMap.begin.Random(), PatternDifficult.BEGIN, Math.Random(3, 4)));
					    stage.challengePatterns.Add(BuildPattern(PatternMap.easy.Random(), PatternDifficult.BEGIN, Math.Random(8,10)));
					    stage.challengePatterns.Add(BuildPattern(PatternMap.medium.Random(), PatternDifficult.EASY, Math.Random(2, 3)));

					    break;

						case 4:

					    stage.challengePatterns.Add(BuildPattern(Pattern.LINE,PatternDifficult.BEGIN, 2));
					    stage.challengePatterns.Add(BuildPattern(PatternMap.begin.Random(), PatternDifficult.BEGIN, Math.Random(3,5)));
					    stage.challengePatterns.Add(BuildPattern(PatternMap.easy.Random(), PatternDifficult.EASY, Math.Random(4, 6)));
					    stage.challengePatterns.Add(BuildPattern(PatternMap.medium.Random(), PatternDifficult.EASY, Math.Random(6, 8)));
					    stage.challengePatterns.Add(BuildPattern(PatternMap.hard.Random(), PatternDifficult.EASY, Math.Random(2, 3)));

					    break;

				    default:


						// count is i/3 passed through Math.Range with bounds 2 and 5, so stage 9
						// gives 3. med raises the plate counts most when (i+1) is a multiple of 3.
						// Stage 8 gives (3 - 0) * 2 / 2 = 3, stage 6 gives (3 - 1) * 2 / 2 = 2,
						// and stage 7 gives (3 - 2) * 2 / 2 = 1.
						int count = Math.Range(i/3, 2, 5);
						int med = (3 - (i+1)%3) * count/2;

						// Each pass appends five patterns, so a stage holds 5 * count of them. The
						// medium and hard upper plate bounds also rise with c, so later blocks in
						// a stage can be longer.
						for (int c = 0; c < count; c++)
						{
							stage.challengePatterns.Add(BuildPattern(Pattern.LINE, PatternDifficult.BEGIN, 2));
							stage.challengePatterns.Add(BuildPattern(PatternMap.begin.Random(), RandomDifficult(i), Math.Random(3, 5)));
							stage.challengePatterns.Add(BuildPattern(PatternMap.easy.Random(), RandomDifficult(i), Math.Random(5, 6 + med)));
							stage.challengePatterns.Add(BuildPattern(PatternMap.medium.Random(), RandomDifficult(i), Math.Random(5 + med,6 + c + med)));
							stage.challengePatterns.Add(BuildPattern(PatternMap.hard.Random(), RandomDifficult(i), Math.Random(4 + med,5 + c + med)));
						}

						break;

			    }

			    stage.buildChallenge();
			    challengeStage.challenges.Add(stage);
		    }
	    }

	    /// <summary>
	    /// Uses the same modulo wrap, so with maxStage 20, stage 23 returns stage 3's data.
	    /// </summary>
	    public ChallengeStageData GetStageData(int stage)
	    {
		    return challengeStage.challenges[stage % challengeStage.challenges.Count];
	    }

	    public class RandomPattern : ChallengePattern
	    {
		    /// <summary>
		    /// The step is Math.Random(2, 4) times a Math.Random(0.2f, 0.5f) factor. Near either
		    /// edge the step is forced inward; otherwise a coin flip picks the side and the result
		    /// is bounded to plus or minus space.x. With space.x 3 and a step of 1, x = -2.5 is
		    /// below -2 and becomes -1.5.
		    /// </summary>
		    public override Vector3 buildPosition()
		    {
				var scale = Math.Random(0.2f, 0.5f);
			    var random = new Vector3(Math.Random(2, 4) * attribute.scale.x, 0, 0);
			    var dir = Math.Probably(50) ? -1 : 1;

			    if(challengeStageData.position.x < -attribute.space.x + (random.x * scale))
				    challengeStageData.position.x = challengeStageData.position.x + (random.x * scale);
			    else if(challengeStageData.position.x > attribute.space.x - (random.x * scale))
				    challengeStageData.position.x = challengeStageData.position.x - (random.x * scale);
			    else
					challengeStageData.position.x = Math.Range(challengeStageData.position.x + (random.x * scale * dir), -attribute.space.x, attribute.space.x);

			    return new Vector3(challengeStageData.position.x, challengeStageData.position.y, challengeStageData.position.z);
		    }
	    }

	    public class LinePattern : ChallengePattern
	    {
		    /// <summary>
		    /// x never changes, so the plates line up with wherever the stage position already
		    /// sits.
		    /// </summary>
		    public override Vector3 buildPosition()
		    {
			    return new Vector3(challengeStageData.position.x, challengeStageData.position.y, challengeStageData.position.z);
		    }
	    }

	    public class StretchPattern : ChallengePattern
	    {
		    /// <summary>
		    /// dir starts at 1 for a negative lastX and at -1 otherwise, and the pattern gets at
		    /// least 4 plates.
		    /// </summary>
		    public override void init()
		    {
			    base.init();
			    dir = lastX < 0 ? 1 : -1;

			    if (plates < 4)
				    plates = 4;
		    }

			/// <summary>
			/// The sideways multiplier is 2, 2.5, 3 and 3.5 from BEGIN to HARD, and 1 for any other
			/// value. SwitchPattern uses the same table.
			/// </summary>
			public override float GetScale()
		    {
			    switch (difficult)
			    {
				    case PatternDifficult.BEGIN:
					    return 2f;
				    case PatternDifficult.EASY:
					    return 2.5f;
				    case PatternDifficult.MIDIUM:
					    return 3f;
				    case PatternDifficult.HARD:
					    return 3.5f;
				    default:
					    return 1f;
			    }
		    }

		    /// <summary>
		    /// The plate takes the previous lastX, bounded to plus or minus space.x. lastX is then
		    /// set to a fresh offset rather than a sum, so plates alternate sides. With lastX -1,
		    /// distanceX 1 and EASY, the plates land at -1, -2.5, 2.5, -2.5.
		    /// </summary>
		    public override Vector3 buildPosition()
		    {
			    challengeStageData.position.x = Math.Range(lastX, -attribute.space.x, attribute.space.x);

			    dir = -dir;
			    lastX = dir * GetScale() * attribute.distanceX;

			    return new Vector3(challengeStageData.position.x, challengeStageData.position.y, challengeStageData.position.z);
		    }

		    public override List<PlatePosition> buildChallenge()
		    {
			    // This is the z gap per plate; distanceZ 2 and space.z 1.5 give 3, which is stored
			    // on the plate and added to the stage z after it.
			    float scaleSpace = attribute.distanceZ * attribute.space.z;

			    for (int i = 0; i < plates; i++)
			    {
				    PlatePosition position = new PlatePosition();
				    position.pattern = this;
				    position.plateType = PlateType.STACK;
				    position.actionType = PlateActionType.STATIC;
				    position.decorationType = DecorationType.NONE;
				    position.position = buildPosition();
				    position.index = challengeStageData.indexCounter;
				    position.distance = scaleSpace;

				    // The first and last plates skip AddDecoration. A single plate is both, so it
				    // is never decorated.
				    if (i != 0 && i != plates - 1)
				    {
					    position = AddDecoration(i, position);
				    }

				    platePositions.Add(position);

				    // Advancing the stage's z and indexCounter lets the next pattern start past
				    // this one's plates.
				    challengeStageData.position.z += scaleSpace * attribute.scale.z;
				    challengeStageData.indexCounter++;
			    }

			    return platePositions;
		    }
	    }

	    public class SwitchPattern : ChallengePattern
	    {
		    int counter;
		    int length;

		    /// <summary>
		    /// The pattern gets at least three runs of length plates, so length 3 needs 9 plates. A
		    /// lastX of zero starts dir at 1, whereas StretchPattern starts at -1.
		    /// </summary>
		    public override void init()
		    {
			    base.init();
			    dir = lastX > 0 ? -1 : 1;
			    length = Math.Random(2, 4);

			    if (plates < length * 3)
				    plates = length * 3;
		    }

		    public override float GetScale()
		    {
			    switch (difficult)
			    {
				    case PatternDifficult.BEGIN:
					    return 2f;
				    case PatternDifficult.EASY:
					    return 2.5f;
				    case PatternDifficult.MIDIUM:
					    return 3f;
				    case PatternDifficult.HARD:
					    return 3.5f;
				    default:
					    return 1f;
			    }
		    }

		    /// <summary>
		    /// counter rises before the test, so dir flips on every length-th call, and lastX is an
		    /// absolute offset. With length 2, scale 2, distanceX 1, dir 1 and lastX 0, the plates
		    /// land at 0, 2, -2, -2, 2, 2.
		    /// </summary>
		    public override Vector3 buildPosition()
		    {
			    counter++;
			    if (counter >= length)
			    {
				    counter = 0;
				    dir = -dir;
			    }

			    challengeStageData.position.x = Math.Range(lastX, -attribute.space.x, attribute.space.x);
			    lastX = dir * GetScale() * attribute.distanceX;

			    return new Vector3(challengeStageData.position.x, challengeStageData.position.y, challengeStageData.position.z);
		    }

		    public override List<PlatePosition> buildChallenge()
		    {
			    float scaleSpace = attribute.distanceZ * attribute.space.z;

			    for (int i = 0; i < plates; i++)
			    {
				    PlatePosition position = new PlatePosition();
				    position.pattern = this;
				    position.plateType = PlateType.STACK;
				    position.actionType = PlateActionType.STATIC;
				    position.decorationType = DecorationType.NONE;
				    position.position = buildPosition();
				    position.index = challengeStageData.indexCounter;
				    position.distance = scaleSpace;

				    if (i != 0 && i != plates - 1)
				    {
					    position = AddDecoration(i, position);
				    }

				    platePositions.Add(position);

				    challengeStageData.position.z += scaleSpace * attribute.scale.z;
				    challengeStageData.indexCounter++;
			    }

			    return platePositions;
		    }
	    }

	    public class ZigZagPattern : StairPattern
		{
			public override void init()
			{
				base.init();
				if (lastX < 0)
					dir = 1;
				else
					dir = -1;
			}

			/// <summary>
			/// Steps add up from lastX and dir flips once counter exceeds length. Because the test
			/// is &gt; rather than StairPattern's &gt;=, the first leg takes length steps and each
			/// later leg takes length + 1. The bound of plus or minus space.x can stall a leg at an
			/// edge.
			/// </summary>
			public override Vector3 buildPosition()
		    {
			    counter++;
			    if (counter > length)
			    {
				    counter = 0;
					dir = -dir;
			    }

			    challengeStageData.position.x = Math.Range(lastX + dir * GetScale() * attribute.distanceX, -attribute.space.x, attribute.space.x);
			    lastX = challengeStageData.position.x;

			    return new Vector3(challengeStageData.position.x, challengeStageData.position.y, challengeStageData.position.z);
		    }

			public override float GetScale()
		    {
			    switch (difficult)
			    {
			    case PatternDifficult.BEGIN:
			    case PatternDifficult.EASY:
				    return 2f;
			    case PatternDifficult.MIDIUM:
			    case PatternDifficult.HARD:
				    return 3;
			    default:
				    return 1f;
			    }
		    }
	    }

	    public class StairPattern : ChallengePattern
	    {
		    protected int counter;
		    protected int length;
		    protected float firstX = 0;

		    public override void init()
		    {
			    base.init();
				firstX = lastX;
			    dir = lastX < 0 ? 1 : -1;
			    length = Math.Random(2, 4);
			    counter = 0;
		    }

		    public override float GetScale()
		    {
			    switch (difficult)
			    {
				    case PatternDifficult.BEGIN:
				    case PatternDifficult.EASY:
					    return 2f;
				    case PatternDifficult.MIDIUM:
				    case PatternDifficult.HARD:
					    return 4;
				    default:
					    return 1f;
			    }
		    }

		    /// <summary>
		    /// Each call adds one step to lastX, and on every length-th call lastX first resets to
		    /// firstX. With firstX 0, dir 1, a step of 2 and length 3, x runs 2, 4, 2, 4, 6, 2, 4,
		    /// 6, bounded to plus or minus space.x.
		    /// </summary>
		    public override Vector3 buildPosition()
		    {
			    counter++;
			    if (counter >= length)
			    {
				    counter = 0;
					lastX = firstX;
			    }

			    challengeStageData.position.x = Math.Range(lastX + dir * GetScale() * attribute.distanceX, -attribute.space.x, attribute.space.x);
			    lastX = challengeStageData.position.x;

			    return new Vector3(challengeStageData.position.x, challengeStageData.position.y, challengeStageData.position.z);
		    }

		    public override List<PlatePosition> buildChallenge()
		    {
			    float scaleSpace = attribute.distanceZ * attribute.space.z;

			    for (int i = 0; i < plates; i++)
			    {
				    PlatePosition position = new PlatePosition();
				    position.pattern = this;
				    position.plateType = PlateType.STACK;
				    position.actionType = PlateActionType.STATIC;
				    position.decorationType = DecorationType.NONE;
				    position.position = buildPosition();
				    position.index = challengeStageData.indexCounter;
				    position.distance = scaleSpace;

				    if (i != 0 && i != plates-1)
				    {
					    position = AddDecoration(i, position);
				    }

				    platePositions.Add(position);


				    challengeStageData.position.z += scaleSpace * attribute.scale.z;
				    challengeStageData.indexCounter++;
			    }

			    return platePositions;
		    }
	    }

	    public class StressPattern : StartPattern
		{

		    public override List<PlatePosition> buildChallenge()
		    {
			    // Clearing first means a repeated call rebuilds the list instead of appending to
			    // it.
			    platePositions.Clear();
			    float scaleSpace = attribute.distanceZ * attribute.space.z;

			    for (int i = 0; i < plates; i++)
			    {
				    PlatePosition position = new PlatePosition();
				    position.pattern = this;
				    position.plateType = PlateType.STACK;
				    position.actionType = PlateActionType.STATIC;
				    position.decorationType = DecorationType.NONE;
				    position.position = buildPosition();
				    position.index = challengeStageData.indexCounter;
				    position.distance = scaleSpace;

				    if (i != 0 && i != plates - 1)
				    {
					    position = AddDecoration(i, position);
					    // SPIKE is set after AddDecoration returns, so every inner plate ends up
					    // spiked whatever decoration it chose.
					    position.decorationType = DecorationType.SPIKE;
				    }

				    platePositions.Add(position);

				    challengeStageData.position.z += scaleSpace * attribute.scale.z;
				    challengeStageData.indexCounter++;
			    }

			    return platePositions;
		    }
	    }

	    public class StartPattern : ChallengePattern
	    {
		    /// <summary>
		    /// BEGIN draws from 0.5 to 1. Every other difficulty draws from 1 up to its numeric
		    /// value plus 1, so a difficulty numbered 3 draws up to 4.
		    /// </summary>
		    public override float GetScale()
		    {
			    switch (difficult)
			    {
				    case PatternDifficult.BEGIN:
					    return Math.Random(0.5f,1f);
				    case PatternDifficult.EASY:
					    return Math.Random(1f, (float)difficult+1);
				    case PatternDifficult.MIDIUM:
					    return Math.Random(1f, (float)difficult + 1);
				    case PatternDifficult.HARD:
					    return Math.Random(1f, (float)difficult + 1);
				    default:
					    return Math.Random(1f, (float)difficult + 1);
			    }
		    }

		    /// <summary>
		    /// Only dir is set here and base.init() is not invoked. SnakePattern's base.init() call
		    /// lands here through MovingPattern.
		    /// </summary>
		    public override void init()
		    {
			    dir = lastX < 0 ? 1 : -1;
		    }

		    /// <summary>
		    /// Each plate steps from lastX by dir times a fresh GetScale times distanceX, bounded
		    /// to plus or minus space.x. A coin flip then sets dir for the next plate, so only the
		    /// first step's direction comes from init.
		    /// </summary>
		    public override Vector3 buildPosition()
		    {
			    challengeStageData.position.x = Math.Range(lastX + dir * GetScale() * attribute.distanceX, -attribute.space.x, attribute.space.x);
			    dir = Math.Probably(50) ? -1 : 1;
			    lastX = challengeStageData.position.x;
			    return new Vector3(challengeStageData.position.x, challengeStageData.position.y, challengeStageData.position.z);
		    }
	    }

	    public class WarmUpPattern : StartPattern
	    {
		    public override List<PlatePosition> buildChallenge()
		    {
				float scaleSpace = attribute.distanceZ * attribute.space.z;

			    for (int i = 0; i < plates; i++)
			    {
				    PlatePosition position = new PlatePosition();
				    position.pattern = this;
				    position.plateType = PlateType.STACK;
				    position.actionType = PlateActionType.STATIC;
				    position.decorationType = DecorationType.NONE;
				    position.position = buildPosition();
				    position.index = challengeStageData.indexCounter;
				    position.distance = scaleSpace;

				    if (i != 0 && i != plates - 1)
				    {
					    // Inner plates move with chance 5 * (difficulty + 5), so a difficulty
					    // numbered 0 gives 25 and one numbered 3 gives 40. The move fields are
					    // filled before AddDecoration receives the position.
					    if (Math.Probably(5 * ((int) difficult + 5)))
					    {
						    position.actionType = PlateActionType.MOVE;
						    position.duration = Math.Random(1.5f, 2.5f);
						    position.delay = Math.Random(0.2f, 0.5f);
						    // The move distance is Math.Random(difficulty + 2, difficulty + 3)
						    // units of distanceX, bounded to plus or minus space.x.
						    var x = Math.Random((int)difficult + 2, (int)difficult + 3) * attribute.distanceX;
						    position.distanceMoveX = Math.Range(x, -attribute.space.x, attribute.space.x);
					    }
					    position = AddDecoration(i, position);
				    }


				    platePositions.Add(position);

				    challengeStageData.position.z += scaleSpace * attribute.scale.z;
				    challengeStageData.indexCounter++;
			    }

			    return platePositions;
		    }

	    }

		public class DoubleSnakePattern : SnakePattern
		{
			/// <summary>
			/// dir flips on every call and the plate shifts by half of distanceMoveX against it.
			/// With lastX 0, distanceMoveX 4 and dir 1, plates start at 2, then -2. The stage x
			/// stays at lastX; only the returned vector is shifted.
			/// </summary>
			public override Vector3 buildPosition()
			{
				dir = -dir;
				challengeStageData.position.x = lastX;
				return new Vector3(challengeStageData.position.x - dir * distanceMoveX / 2, challengeStageData.position.y, challengeStageData.position.z);
			}
		}

	    public class SnakePattern : MovingPattern
	    {
		    /// <summary>
		    /// StartPattern.init's dir is replaced by a coin flip. distanceMoveX is drawn once for
		    /// the whole pattern, and plates is raised to at least 4.
		    /// </summary>
		    public override void init()
		    {
			    base.init();
			    distanceMoveX = Math.Random((int)difficult + 3, (int)difficult + 4) * attribute.distanceX;
			    if (plates < 4)
				    plates = 4;

			    dir = Math.Probably(50) ? -1 : 1;
		    }

		    public override List<PlatePosition> buildChallenge()
		    {
			    float scaleSpace = attribute.distanceZ * attribute.space.z;
			    // All plates share one duration, and delay grows by 0.5 per plate (plate 3 waits
			    // 1.5), so the plates start moving one after another.
			    float duration = Math.Random(1.25f, 2.25f);
			    float delay = .5f;

			    for (int i = 0; i < plates; i++)
			    {
				    PlatePosition position = new PlatePosition();
				    position.pattern = this;
				    position.plateType = PlateType.STACK;
				    position.actionType = PlateActionType.STATIC;
				    position.decorationType = DecorationType.NONE;
				    position.position = buildPosition();
				    position.index = challengeStageData.indexCounter;
				    position.distance = scaleSpace;
				    // dir is read after buildPosition, so SnakePattern keeps one direction while
				    // DoubleSnakePattern alternates. Only this per-plate value is bounded to half
				    // of space.x each side.
				    position.distanceMoveX = Math.Range(distanceMoveX * dir, -attribute.space.x/2, attribute.space.x / 2);
				    position.duration = duration;
				    position.delay = delay * i;

				    if (i != 0 && i != plates - 1)
				    {
					    position = AddDecoration(i, position);
					    // Only inner plates move; the first and last stay STATIC though they carry
					    // move fields.
					    position.actionType = PlateActionType.MOVE;
				    }

				    platePositions.Add(position);

				    challengeStageData.position.z += scaleSpace * attribute.scale.z;
				    challengeStageData.indexCounter++;
			    }

			    return platePositions;
		    }


		    public override Vector3 buildPosition()
		    {
			    challengeStageData.position.x = lastX;
			    return new Vector3(challengeStageData.position.x - distanceMoveX/2, challengeStageData.position.y, challengeStageData.position.z);
		    }
	    }

	    [Serializable]
	    public class MovingPattern : StartPattern
	    {
		    public float distanceMoveX;

		    public override List<PlatePosition> buildChallenge()
		    {
			    float scaleSpace = attribute.distanceZ * attribute.space.z;

			    for (int i = 0; i < plates; i++)
			    {
				    PlatePosition position = new PlatePosition();
				    position.pattern = this;
				    position.plateType = PlateType.STACK;
				    position.actionType = PlateActionType.STATIC;
				    position.decorationType = DecorationType.NONE;
				    // The value is redrawn per plate before buildPosition uses it for the
				    // half-distance offset, so each plate's offset matches its own move distance.
				    distanceMoveX = Math.Range(Math.Random((int)difficult + 2, (int)difficult + 3) * attribute.distanceX, -attribute.space.x/2, attribute.space.x/2);
				    position.position = buildPosition();
				    position.index = challengeStageData.indexCounter;
				    position.distance = scaleSpace;
				    position.duration = Math.Random(1.5f, 2.5f);
				    position.delay = Math.Random(0.2f, 0.5f);
				    position.distanceMoveX = distanceMoveX;

				    if (i != 0 && i != plates - 1)
				    {
					    position = AddDecoration(i, position);
					    position.actionType = PlateActionType.MOVE;
				    }

				    platePositions.Add(position);

				    challengeStageData.position.z += scaleSpace * attribute.scale.z;
				    challengeStageData.indexCounter++;
			    }

			    return platePositions;
		    }

		    /// <summary>
		    /// As in StretchPattern, x takes the previous lastX and lastX becomes an absolute
		    /// offset, here using StartPattern's random scale. A coin flip then sets dir, and the
		    /// returned x shifts by half of distanceMoveX.
		    /// </summary>
		    public override Vector3 buildPosition()
		    {
			    challengeStageData.position.x = Math.Range(lastX, -attribute.space.x, attribute.space.x);
			    lastX = dir * GetScale() * attribute.distanceX;

			    dir = Math.Probably(50) ? -1 : 1; 

			    return new Vector3(challengeStageData.position.x - distanceMoveX / 2, challengeStageData.position.y, challengeStageData.position.z);
		    }
	    }

    }
}
