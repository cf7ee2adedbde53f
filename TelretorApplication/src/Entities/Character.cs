/*
 * Drives the player ball. Trigger contacts with spikes, coins, point nodes and color nodes award
 * score and spawn floating text. Each plate collision starts a tweened vertical hop and sets a Z
 * velocity aimed at the next plate position, and FixedUpdate keeps reapplying that velocity during
 * GAME. The gameOver and levelComplete flags are shared by the handlers and by LateUpdate's fall
 * check, so once either ends the run later contacts are ignored. A perfectCount streak multiplies
 * point scores. Reset must run before play, and OnPrepare and OnMenu call it, to clear these flags
 * and place the ball above the stored current plate position.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using DG.Tweening;

namespace Telretor.Application.Entities
{
  public class Character : Entity
  {
    public Collider collider;

    private bool isRestart;

    public Plate currentPlate;

    /// <summary>
    /// Position captured at each plate landing; the END_STAGE branch jumps the ball back to this
    /// point.
    /// </summary>
    private Vector3 pos = new Vector3(0f, 0.5f, 0f);

    /// <summary>
    /// Set when a spike trigger fires so that the next plate landing skips its splash; cleared at
    /// every trigger entry and after every non-final landing.
    /// </summary>
    private bool isTriggerEnter;

    /// <summary>
    /// Degrees the ball spins about the X axis on each unpaused LateUpdate; UpdateRotation clamps
    /// negative values to 0. Landings set it to 5, while spikes, Reset and stage completion set it
    /// to 0.
    /// </summary>
    public double rotation = 10f;

    /// <summary>
    /// Forward speed reapplied on every physics step while in GAME; each landing sets it to the Z
    /// gap to the next plate divided by the plate's duration.
    /// </summary>
    public float velocityZ;

    /// <summary>
    /// Node that UpdateContent moves to the ball's world position.
    /// </summary>
    public Node content;

    public enum FailType
    {
      Node,
      Spike,
      Hole
    }

    /// <summary>
    /// OnSpike sets this to Spike and Reset sets it back to Node.
    /// </summary>
    public FailType failType;

    /// <summary>
    /// GetPerfectMessage rotates this list, so the eleven messages are shown in order and then
    /// repeat.
    /// </summary>
    List<string> perfectMessages = new List<string>() { "brilliant", "fantastic", "great", "wonderful", "amazing", "superb", "awesome", "fabulous", "marvelous", "good", "perfect" };

    [Header("Character settings ")]
    public bool gameOver;
    public bool levelComplete;

    /// <summary>
    /// Point streak; OnPoint increments it before scoring, so the first point after a reset scores
    /// with multiplier 2.
    /// </summary>
    int perfectCount = 1;

    /// <summary>
    /// Round robin: returns the head, then moves it to the tail. The first call returns brilliant
    /// and the next returns fantastic; after perfect the cycle wraps back to brilliant.
    /// </summary>
    string GetPerfectMessage()
    {
      string text = perfectMessages[0];
      perfectMessages.RemoveAt(0);
      perfectMessages.Add(text);
      return text;
    }

    // OnCoin
    public void OnCoin(Collider collider, Node coin)
    {
      // One unit of currency goes to both the counter and the mission controller.
      controller.counter.OnCurrency(1);
      controller.controllers.mission.OnCurrency(1);

      // Leaves a decoration where the coin was, under the coin's parent, before the coin is
      // detached and destroyed.
      var node = controller.elements.coinDecoration.Create();
      node.SetPosition(coin.GetPosition());
      node.SetParent(coin.GetParent());
      coin.SetParent(null);
      coin.Destroy();

      // Collecting a coin breaks the point streak.
      perfectCount = 1;
    }

    // OnSpike
    public void OnSpike(Collider collider, Node node)
    {
      // Only the first fatal contact counts, so later spikes are ignored.
      if (gameOver)
        return;

      // A spike node that isn't in its created state cannot kill the ball.
      if (node.states.create == false)
        return;

      gameOver = true;
      failType = FailType.Spike;

      Vibration.Vibrate(Vibration.Style.Heavy);

      controller.cameras.main.Sequence(controller.cameras.main.Shake(duration: 0.5f, strength: 0.5f, vibrato: 10, random: 10), controller.cameras.main.Delay(0.5f), controller.cameras.main.Name("shake"));

      // Pending controller tweens are cleared first, so the one-second delay before LOSE is the
      // only sequence left; the spike node is also destroyed when that delay ends.
      controller.StopTweens();
      controller.Sequence(
         controller.Delay(1f),
         controller.Finish(() =>
         {
           node.SetParent(null);
           node.Destroy();
           controller.ChangeState(Controller.State.LOSE);
         })
      );


      rotation = 0;

      // The spike's plate becomes current and its position is stored on the plate generator, so a
      // later Reset or ResetCurrentPlate places the ball at this plate.
      currentPlate = node.GetParent() as Plate;
      currentPlate.StopTweens();
      controller.generator.components.plate.currentPosition = currentPlate.platePosition;

      perfectCount = 1;
    }

    // OnPoint
    public virtual void OnPoint(Collider collider, Node node)
    {
      // The streak grows before scoring. Example at level 2 right after a reset: the first point
      // gives perfectCount 2 and scores 2 * 3 = 6, and the second scores 3 * 3 = 9.
      perfectCount++;

      int score = perfectCount * (1 + controller.counter.values.level);
      controller.counter.OnScore(score);

      var plate = node.GetParent() as Plate;

      // Two parallel sequences run over 0.5 s: a fade from 1 to 0 and a scale up from 0.
      var decoration = controller.elements.pointDecoration.Create();
      decoration.SetPosition(node.GetPosition());
      decoration.SetParent(plate);
      decoration.SetScale(0f);
      decoration.SetFade(1f);
      decoration.Sequence(
          decoration.Fade(0.5f, 0f)
      );
      decoration.Sequence(
          decoration.Scale(0.5f, 0.5f, 0.5f, 0.5f).SetEase(Ease.OutCubic)
      );

      {
        // The text is parented to the plate at the ball's X offset from the plate. It moves and
        // scales in over 0.3 s and destroys itself after a 2 s delay.
        var text = controller.elements.plateDecoration.Create() as Telretor.Entities.Text;
        Vector3 vector = node.GetPosition();
        text.SetPosition(0,0,0);
        text.SetPositionX(controller.character.GetPositionX() - plate.GetPositionX());
        text.SetParent(plate);
        text.SetText(GetPerfectMessage() + "\n" + "+" + score);
        text.Spawn(
          text.Sequence(text.Move(0.3, text.GetPositionX(), 2f, 0f)),
          text.Sequence(text.Scale(0.3f, 1f).SetEase(Ease.InCubic)),
          text.Sequence(
            text.Delay(2f),
            text.Finish(() => {
              text.Destroy();
            })
          )
        );
      }

      // Point nodes are consumed on contact.
      node.SetParent(null);
      node.Destroy();
    }

    /// <summary>
    /// Color skins use the scheme's ball color, and every other skin uses white.
    /// </summary>
    public virtual void UpdateColor()
    {
      if(controller.environment.IsColorSkin()) {
        SetColor(controller.environment.GetColorScheme().ball);
      } else {
        SetColor(Color.white);
      }
    }

    // OnColor
    public virtual void OnColor(Collider collider, Node node)
    {
      var plate = node.GetParent() as Plate;

      var decoration = controller.elements.colorDecoration.Create();
      decoration.SetPosition(node.GetPosition());
      decoration.SetParent(plate);

      node.Destroy();

      if(controller.counter.values.plateIndex != controller.counter.GetRandomPlateUnlock()) {
      }

      // Color nodes score a flat 1 + level, whatever the streak is, and the streak is reset at the
      // end.
      int score = 1 + controller.counter.values.level;
      controller.counter.OnScore(score);

      // The text spawns after a 0.05 s delay on the ball's own sequence. Unlike in OnPoint, it
      // stays at the plate's local origin on X.
      Sequence(
        Delay(0.05),
        Finish(() => {

          var text = controller.elements.plateDecoration.Create() as Telretor.Entities.Text;
          Vector3 vector = node.GetPosition();
          text.SetPosition(0,0,0);
          text.SetParent(plate);
          text.SetText(GetPerfectMessage() + "\n" + "+" + score);
          text.Spawn(
            text.Sequence(text.Move(0.3, text.GetPositionX(), 2f, 0f)),
            text.Sequence(text.Scale(0.3f, 1f).SetEase(Ease.InCubic)),
            text.Sequence(
              text.Delay(2f),
              text.Finish(() => {
                text.Destroy();
              })
            )
          );

        })
     );

      perfectCount = 1;
    }

    /// <summary>
    /// Called on each non-final landing that wasn't preceded by a spike. It places a splash effect
    /// at the ball's X offset on the plate, scores a flat 1 + level and shows "+score".
    /// </summary>
    public virtual void OnSplash(Plate plate)
    {
      int score = 1 + controller.counter.values.level;
      var node = controller.elements.characterDecoration1.Create() as CharacterDecoration1;
      node.SetPositionX(controller.character.GetPositionX() - plate.GetPositionX());
      node.SetParent(plate);
      node.OnSplash();

      controller.counter.OnScore(score);

      {
        var text = controller.elements.plateDecoration.Create() as Telretor.Entities.Text;
        text.SetPosition(0,0,0);
        text.SetPositionX(controller.character.GetPositionX() - plate.GetPositionX());
        text.SetParent(plate);
        text.SetText("+" + score);
        text.Spawn(
          text.Sequence(text.Move(0.3, text.GetPositionX(), 2f, 0f)),
          text.Sequence(text.Scale(0.3f, 1f).SetEase(Ease.InCubic)),
          text.Sequence(
            text.Delay(2f),
            text.Finish(() => {
              text.Destroy();
            })
          )
        );
      }

      // Every plain landing also ends the point streak.
      perfectCount = 1;
    }

    /// <summary>
    /// Hook called at the end of OnCollisionPlate; it does nothing here.
    /// </summary>
    public virtual void OnPlate(Plate plate)
    {

    }

    // OnGame
    public virtual void OnGame()
    {
      // Turns physics on for the run, then reports a song-started event with the current level's
      // id, filename and unlock type, and counts a play start.
      SetGravity(true);
      GetComponents().rigidBody.isKinematic = false;
      string filename = controller.controllers.songs.GetCurrentLevel().filename;
      int id = controller.controllers.songs.GetCurrentLevel().id;
      string category = controller.controllers.songs.GetCurrentLevel().unlockType;
      Telretor.Platform.Tracker.SongEvents.Send(Telretor.Platform.SongFireEvent.Started, id.ToString(), filename, category, string.Empty);
      Telretor.Platform.TrackCounter.OnCounter(Telretor.Platform.CountType.PlayStarted);
    }

    // OnPrepare
    public virtual void OnPrepare()
    {
      // Create(true) runs before Reset, so the entity exists before it is repositioned and
      // recolored.
      Create(true);
      Reset();
    }

    // OnMenu
    public virtual void OnMenu()
    {
      Create(true);
      Reset();
    }

    // Reset
    public virtual void Reset()
    {
      // Places the ball 3 units above the stored current plate position with gravity off and zero
      // velocity, and clears the run flags set by earlier deaths or completions.
      controller.environment.UpdateIndexes();
      ResetVelocity();
      gameOver = false;

      UpdateTexture();

      SetPosition(controller.generator.components.plate.currentPosition.position.x, 3d, controller.generator.components.plate.currentPosition.position.z);
      failType = FailType.Node;
      levelComplete = false;
      SetGravity(false);

      SetVelocity(0, 0, 0);

      // Physics.gravity is global, so this doubled value (-19.6) applies to every rigidbody in the
      // scene, not only the ball.
      UnityEngine.Physics.gravity = new Vector3(0, -9.8f * 2f, 0f);

      isRestart = true;

      // Re-enables the collider that an END_STAGE landing disables.
      collider.enabled = true;

      rotation = 0f;
      velocityZ = 0f;

      UpdateColor();
    }

    // UpdateContent
    protected virtual void UpdateContent()
    {
      content.SetPosition(transform.position.x, transform.position.y, transform.position.z);
    }

    // FixedUpdate
    protected override void FixedUpdate()
    {
      // Keeps the forward speed fixed at velocityZ on each physics step during GAME, regardless of
      // collisions.
      if (controller.state == Controller.State.GAME)
      {
        SetVelocityZ(velocityZ);
      }
    }

    // LateUpdate
    protected override void LateUpdate()
    {
      base.LateUpdate();

      // Dropping below -0.51 while the run is still live loses the run. gameOver is set at once so
      // this fires only once, and OnLost defers the LOSE state change to the end of the frame.
      if (GetPositionY() < -0.51f && gameOver == false && levelComplete == false)
      {
        gameOver = true;
        Stop();
        StartCoroutine(OnLost());
      }

      // The ball doesn't spin while the game is paused.
      if (controller.IsPause() == false)
      {
        // Rotate
        UpdateRotation();
      }
    }

    IEnumerator OnLost()
    {
      yield return new WaitForEndOfFrame();
      controller.ChangeState(Controller.State.LOSE);
    }

    protected virtual void OnTriggerEnter(Collider collider)
    {
      if (gameOver)
        return;

      // Cleared on each trigger, so only a spike contact leaves it set for the next landing.
      isTriggerEnter = false;
      switch (collider.gameObject.tag)
      {
        case "SPIKE":
          // The spike's Node is looked up on the collider's parents, while the other tags expect
          // the Node on the collider's own object.
          OnSpike(collider, collider.gameObject.GetComponentInParent<Node>());
          isTriggerEnter = true;
          break;
        case "COIN":
          OnCoin(collider, collider.gameObject.GetComponent<Node>());
          break;
        case "POINT":
          OnPoint(collider, collider.gameObject.GetComponent<Node>());
          break;
        case "COLOR":
          OnColor(collider, collider.gameObject.GetComponent<Node>());
          break;
      }
    }

    /// <summary>
    /// Revive path that does nothing without a current plate. It destroys the plate's Obstacle
    /// children, resets the ball and aligns the plate's X with the ball. It then marks the plate
    /// isRevive, so the next landing on it restarts the song. If the next plate (index + 1) is more
    /// than 4 units away on X, it is moved to 2 units right of the current plate. Example: current
    /// plate at X 1 and next plate at X 6 give a gap of 5, so the next plate moves to X 3.
    /// </summary>
    public void ResetCurrentPlate()
    {
      if (currentPlate) {
        foreach (Transform child in currentPlate.transform) {
          var obs = child.GetComponent<Obstacle>();
          if (obs != null) {
            obs.Destroy();
          }
        }
        Reset();
        currentPlate.SetPositionX(GetPositionX());
        currentPlate.isRevive = true;
        var nextPlate = controller.elements.plate.GetElements().Find(element => (element as Plate).index == currentPlate.index + 1);
        if (nextPlate) {
          nextPlate.StopTweens();
          if (Math.Abs(nextPlate.GetPositionX() - currentPlate.GetPositionX()) > 4f) {
            nextPlate.SetPositionX(currentPlate.GetPositionX() + 2f);
          }
        }
      }
    }

    // OnCollisionEnter
    protected void OnCollisionEnter(Collision collision)
    {
      // Only PLATE-tagged objects are handled, and the Plate is looked up on the object's parents.
      switch (collision.gameObject.tag)
      {
        case "PLATE":
          OnCollisionPlate(collision.gameObject.GetComponentInParent<Plate>());
          break;
      }
    }    

    // OnCollisionPlate
    public void OnCollisionPlate(Plate plate)
    {
      // Landings are ignored while paused and after the run has ended.
      if (pause.state)
        return;

      if (gameOver)
        return;

      // Records this plate and its stored position as current, saves the landing point in pos and
      // adds one to progress.
      currentPlate = plate;
      controller.generator.components.plate.currentPosition = plate.platePosition;
      pos = GetPosition();
      controller.counter.OnProgress(1);

      // Rotation
      rotation = 5f;

      // A revived plate always restarts the song. Otherwise BEGIN_STAGE plays it and END_STAGE
      // pauses it, and other plate types leave it unchanged.
      if (currentPlate.isRevive) {
        controller.controllers.songs.Play();
      } else {
        switch (currentPlate.platePosition.plateType)
        {
            case PlateType.BEGIN_STAGE:
            {
              controller.controllers.songs.Play();
              break;
            }
          case PlateType.END_STAGE:
          {
            controller.controllers.songs.Pause();
            break;
          }
        }
      }

      // Jump
      if (currentPlate.platePosition.plateType != PlateType.END_STAGE) {
        // Kills the previous hop tween before starting a new one.
        transform.DOKill(false);

        PlatePosition nextPosition = controller.generator.components.plate.GetCurrentStage().GetPlatePosition(plate.index + 1);

        SetGravity(false);
        collider.enabled = true;
        // Example: next plate at Z 20, ball at Z 14 and a duration of 0.5 give velocityZ 12, which
        // covers the gap in one plate duration.
        velocityZ = (nextPosition.position.z - GetPositionZ()) / plate.duration;
        SetVelocityZ(velocityZ);

        // The hop height is a quarter of the position's distance, clamped to [3.5, 4]. A distance
        // of 10 gives 2.5, raised to 3.5; a distance of 20 gives 5, lowered to 4.
        float distance = Math.Min(Math.Max(controller.generator.components.plate.currentPosition.distance / 4f, 3.5f), 4f);

        // Rises in half the duration and yoyos back down, so the two loops take one full duration.
        // On completion, gravity is restored and the Y velocity is set to -15.
        transform.DOMoveY(distance, plate.duration / 2f, false)
          .SetLoops(2, LoopType.Yoyo)
          .SetEase(Ease.OutQuad)
          .OnStart(() =>
          {
          })
          .OnComplete(() =>
              {
                SetGravity(true);
                SetVelocityY(-15);      
              }
          );

        plate.StopTweens(false);

        // A landing right after a spike trigger gets no splash and no splash score.
        if (isTriggerEnter == false)
          OnSplash(plate);

        isTriggerEnter = false;
      } else {
        // END_STAGE completes the run. The collider is turned off, the rigidbody made kinematic,
        // and both flags are set, so triggers, landings and the fall check all stop acting.
        collider.enabled = false;
        GetComponents().rigidBody.isKinematic = true;
        levelComplete = true;
        gameOver = true;
        velocityZ = 0;

        transform.DOKill(false);

        // Only in GAME: pos was captured at this landing, so the ball jumps in place to twice the
        // height, clamped to [3.25, 3.75], over two plate durations. It then stops spinning and
        // the state changes to COMPLETE.
        if (controller.state == Controller.State.GAME) {
          float distance = Math.Min(Math.Max(controller.generator.components.plate.currentPosition.distance / 4f, 3.25f), 3.75f);
          transform.DOLocalJump(pos, 2f * distance, 1, 2f * plate.duration).SetEase(Ease.OutQuad);
          rotation = 0f;
          controller.ChangeState(Controller.State.COMPLETE);
        }
      }


      // Runs for both final and non-final landings.
      OnPlate(plate);
    }

    // OnPause
    public virtual void OnPause()
    {
      transform.DOPause();
      GetComponents().rigidBody.useGravity = false;
    }

    // OnResume
    public virtual void OnResume()
    {
      // DOTogglePause flips the paused state, so it undoes a prior OnPause.
      transform.DOTogglePause();
      GetComponents().rigidBody.useGravity = true;
      collider.enabled = true;
    }

    // Fall
    public void Fall()
    {
      // Cancels tweens and lets the ball fall under physics.
      StopTweens();
      SetGravity(true);
    }

    // Stop
    public void Stop()
    {
      StopTweens();
      transform.DOKill(false);
    }

    // OnRestart
    public virtual void OnRestart()
    {
    }

    // OnFinish
    public virtual void OnFinish()
    {

    }

    // OnStore
    public virtual void OnStore()
    {
    }

    // OnRent
    public virtual void OnRent()
    {
    }

    // OnMore
    public virtual void OnMore()
    {
    }

    // OnWheel
    public virtual void OnWheel()
    {
    }

    // OnCapture
    public virtual void OnCapture()
    {
    }

    // OnPromotion
    public virtual void OnPromotion()
    {
    }

    // OnLose
    public virtual void OnLose()
    {
    }

    // UpdateMenu
    public virtual void UpdateMenu()
    {
      
    }

    // UpdateGame
    public virtual void UpdateGame()
    {
    }

    // UpdateFinish
    public virtual void UpdateFinish()
    {
    }

    // UpdateRevive
    public virtual void UpdateRevive()
    {
    }

    // UpdatePrepare
    public virtual void UpdatePrepare()
    {
    }

    // UpdateStore
    public virtual void UpdateStore()
    {
    }

    // UpdateRent
    public virtual void UpdateRent()
    {
    }

    // UpdateMore
    public virtual void UpdateMore()
    {
    }

    // UpdateWheel
    public virtual void UpdateWheel()
    {
    }

    // UpdateCapture
    public virtual void UpdateCapture()
    {
    }

    // UpdatePromotion
    public virtual void UpdatePromotion()
    {
    }

    /// <summary>
    /// Color skins use one fixed ball texture; other skins pick the texture by the environment's
    /// ball index.
    /// </summary>
    public virtual void UpdateTexture() {
      if(controller.environment.IsColorSkin()) {
        this.SetTexture("Balls/2002");
      } else {
        this.SetTexture("Balls/" + controller.environment.index.ball);
      }
    }

    // UpdateRotation
    protected virtual void UpdateRotation()
    {
      // Spins about the world X axis through the ball's own center by rotation degrees per call;
      // negative values are clamped to 0.
      transform.RotateAround(transform.position, new Vector3(1f, 0f, 0f), UnityEngine.Mathf.Max(0f, (float)rotation));
    }
  }
}
