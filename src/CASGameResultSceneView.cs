/*
 * Lays out the result table once, on its first Update. It stretches the background, frame and
 * shadow sprites to the height left between fixed top and bottom margins, then spaces row lines
 * and info rows evenly inside that height. IsUpdated lets callers wait for this pass. The two rect
 * getters turn collider and sprite sizes into normalized camera viewports, using the same root
 * height.
 */
using UnityEngine;

public class CASGameResultSceneView : HNBaseBehaviour {
  private static readonly int TOP_OFFSET = 300;
  private static readonly int BOTTOM_OFFSET = 200;
  private static readonly int FRAME_BOTTOM_SHADOW_HEIGHT = 5;
  private static readonly int FRAME_HORIZONTAL_BORDER = 10;

  public NGUIUtilScalableUIRoot scalableRoot;
  public Transform resultTable;

  public UISprite playerNameBG;
  public UISprite opponentNameBG;
  public UISprite bottomBorderLine;

  public BoxCollider topCharacterRect;
  public BoxCollider bottomCharacterRect;

  public UITiledSprite blueBackground;
  public UISlicedSprite frame;
  public UISlicedSprite middleShadow;
  public UISlicedSprite backgroundShadow;
  public UISlicedSprite[] horizontalLines;
  public UISlicedSprite[] verticalLines;

  public Transform[] infoRows;

  private bool updated = false;

  void Update() {
    if (!updated) {
      Resize();
      updated = true;
    }
  }

  public bool IsUpdated() {
    return updated;
  }

  public void Resize() {
    //Resize background and frame
    int middleHeight = scalableRoot.manualHeight - TOP_OFFSET - BOTTOM_OFFSET;
    Vector3 scale = blueBackground.transform.localScale;
    blueBackground.transform.localScale = new Vector3(scale.x, middleHeight, scale.z);

    int frameHeight = middleHeight + FRAME_BOTTOM_SHADOW_HEIGHT;
    scale = frame.transform.localScale;
    frame.transform.localScale = new Vector3(scale.x, frameHeight, scale.z);
    
    int shadowHeight = middleHeight - FRAME_HORIZONTAL_BORDER * 2;
    scale = backgroundShadow.transform.localScale;
    backgroundShadow.transform.localScale =
        new Vector3(scale.x, shadowHeight, scale.z);

    int verticalBorderHeight = shadowHeight;
    scale = middleShadow.transform.localScale;
    middleShadow.transform.localScale = new Vector3(scale.x, verticalBorderHeight,
                                                    scale.z);
    foreach (var line in verticalLines) {
      scale = line.transform.localScale;
      line.transform.localScale = new Vector3(scale.x, verticalBorderHeight,
                                               scale.z);
    }

    //Resize horizontal lines
    int horizontalBorderHeight =
        middleHeight - FRAME_HORIZONTAL_BORDER * 2;
    // The lines split the inner height into Length + 1 rows using int division, which truncates:
    // 480 over 7 gives 68. With three lines, 480 / 4 = 120, which places them at y -130, -250 and
    // -370.
    float rowSpace = horizontalBorderHeight / (horizontalLines.Length + 1);
    float elevation = FRAME_HORIZONTAL_BORDER;
    int index = 0;

    foreach(var line in horizontalLines) {
      ++index;

      Vector3 pos = line.transform.localPosition;
      float y = -(elevation + rowSpace * index);
      line.transform.localPosition = new Vector3(pos.x, y, pos.z);
    }

    // Info rows sit in row centers, half a row below the lines' base. With rowSpace 120 they land
    // at -70, -190, -310 and so on.
    elevation += rowSpace / 2;
    index = 0;
    foreach (var infoRow in infoRows) {
      Vector3 pos = infoRow.localPosition;
      float y = -(elevation + rowSpace * index);
      infoRow.localPosition = new Vector3(pos.x, y, pos.z);
      ++index;
    }
  }

  /// <summary>
  /// Viewport rects are normalized to 0..1 with the origin at the bottom, so this rect spans the
  /// full width and ends at 1. Example: a collider height of 400 and a name background y of -50
  /// over a root of 1000 give height 0.45 and y 0.55.
  /// </summary>
  public Rect GetTopAvatarCameraRect() {
    int width = 1;
    float characterHeight = topCharacterRect.size.y -
        opponentNameBG.transform.localPosition.y;
    float height = characterHeight / scalableRoot.manualHeight;
    return new Rect(0, 1 - height, width, height);
  }

  public Rect GetBottomAvatarCameraRect() {
    // The bottom rect starts above the border line, using the line's y scale as its offset.
    float y = bottomBorderLine.transform.localScale.y / scalableRoot.manualHeight;
    float width = 1;
    float height = bottomCharacterRect.size.y / scalableRoot.manualHeight;
    return new Rect(0, y, width, height);
  }
}
