/*
 * Camera entity. On Awake it sets a 250-unit far plane, a starting height of 9 and a 32-degree
 * downward tilt. During GAME and PREPARE it follows the character along Z at a fixed offset. It
 * recolors a gradient background to match the active skin, and the menu and prepare handlers
 * refresh those colors. Create and Destroy are tied to the game show and hide hooks.
 */
using UnityEngine;
using Telretor.Application;
using Telretor.Application.Entities;

public class MainCamera : Telretor.Application.Entities.Entity
{
	public Control control;
  private Camera cam;
  private MF.GradientBackground background;
  /// <summary>
  /// The camera stays 10.5 units behind the character on Z; a character at Z 30 puts the camera at
  /// Z 19.5.
  /// </summary>
  float offsetZ = -10.5f;
  // Awake
  protected override void Awake()
  {
    base.Awake();

    cam = GetComponent<Camera>();
    cam.farClipPlane = 250f;
    cam.transform.position = new Vector3(0, 9f, -5f);
    cam.transform.eulerAngles = new Vector3(32, 0, 0);
    background = GetComponent<MF.GradientBackground>();

  }

  // OnMenu
  public void OnMenu()
  {
    ResetToZero();
    UpdateColor();
  }

  public void OnFinish()
  {
    
  }

  // OnPrepare
  public void OnPrepare()
  {
    Reset();
    UpdateColor();
  }

  // OnGame
  public void OnGame()
  {
    Reset();
  }

  // OnResume
  public void OnResume()
  {
    Reset();
  }

  // OnGameShow
	protected virtual void OnGameShow()
	{
		Create();
	}

  // OnGameHide
  protected virtual void OnGameHide()
  {
    Destroy();
  }

  // OnGameHide
  protected virtual void OnGameHide(int i)
  {
    Destroy();
  }

  // ResetToZero
  private void ResetToZero()
  {
    // The menu view places the camera at height 9 on X 0, offset from Z 0.
    transform.position = new Vector3(0f, 9f, offsetZ);
  }

  // Reset
  private void Reset()
  {
    if (controller.character == null)
      return;
  }

  // UpdateColor
  public void UpdateColor() {

    // Color skins use a vertical gradient between the scheme's bottom and top background colors.
    // Other skins use a fixed two-key radial gradient fitted to the screen height.
    if(controller.environment.IsColorSkin()) {
      var scheme = controller.environment.GetColorScheme();
      var bottomKey = new GradientColorKey(scheme.bgBottom, 0.0f);
      var topKey = new GradientColorKey(scheme.bgTop, 1.0f);

      background.Gradient.colorKeys = new GradientColorKey[]{bottomKey, topKey};
      background.GradientType = MF.GradientType.Vertical;
      background.SetDirty();
    } else {
      background.GradientType = MF.GradientType.RadialAspectFitHeight;
      var bottomKey = new GradientColorKey("#B46FD7".ToColor(), 0.0f);
      var topKey = new GradientColorKey("#7327A9".ToColor(), 1.0f);
      background.Gradient.colorKeys = new GradientColorKey[]{bottomKey, topKey};
    }

    // The background is marked for redraw after either branch.
    background.SetDirty();

  }

  // FixedUpdate
  protected override void FixedUpdate()
  {
    if (controller.character == null)
      return;

    // Only Z follows the character, so X and Y keep the values set by Awake or ResetToZero.
    if (controller.state == Controller.State.GAME || controller.state == Controller.State.PREPARE)
      transform.position = new Vector3(transform.position.x, transform.position.y, controller.character.transform.position.z + offsetZ);
  }
}
