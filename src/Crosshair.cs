/*
 * Draws the aiming crosshair with GL after the camera renders: four arm quads, a filled inner
 * circle whose size follows accuracy, and a cooldown ring that shrinks as its time runs out.
 * Update moves currentAccuracy toward the scoped or unscoped value after Zoom or Unzoom. Update
 * also rebuilds all vertices every frame, and that rebuild counts the cooldown down. Coordinates
 * are viewport units (0..1) from GL.LoadOrtho, offset by the transform position and by yOffset. Y
 * values are scaled by the pixel aspect ratio so circles stay round.
 */
using UnityEngine;

public class Crosshair: HNBaseBehaviour
{
	public string revolverShakeAnimation = "crosshairShake";
	public string shotgunShakeAniamtion = "shotgunCrosshairShake";
	public string rifleAimFireShakeAnimation = "rifleAimFireLeverCrosshairShake";
	public string rifleFireShakeAnimation = "rifleFireCrosshairShake";
	/// <summary>
	/// Accuracy is a percentage of crosshairWidth that sets the inner radius, so higher values give
	/// a wider circle and shorter arms.
	/// </summary>
	public float accuracyUnscoped = 50;
	public float accuracyScoped;
	public float crosshairWidth = 0.08f;
	public float scopeDuration = 0.5f;
	public float crosshairDuration = 18;
	public float coolDownRadius = 0.09f;
	public float coolDownWidth = 0.015f;
	public float lineWidth = 0.006f;
	public Material lineMaterial;
	public float currentAccuracy;
	public bool isScope;
	public bool stopPostRender = false;

	private Vector2[] linePoints;
	private Vector2[] circlePoints;
	private Vector2[] coolDownPoints;
	private Vector2[] coolDownEndPoints;
	
	private float coolDownTotalSeconds;
	private float coolDownRemainSeconds;
	private int coolDownNeededPoints;
	
	private bool drawLines;
	private bool drawInnerCircle;
	
	/// <summary>
	/// Set by Zoom and Unzoom; Update runs the lerp while it is non-zero.
	/// </summary>
	private int animateDirection = 0; // 1 zoom in, -1 zoom out, 0 stay there
	private float animateStart = 0;

	private Color curCircleColor = DEFAULT_CIRCLE;
	private Color curLineColor = DEFAULT_LINE;
	private Color curCoolDownColor = DEFAULT_COOLDOWN;
	private bool drawCoolDown = true;

	private float nearClip;
	private float yOffset = -0.04f;
	public Vector3 centerPos = new Vector3(0, 0, 0);

	//color
	private static Color RED_CIRCLE = new Color(1, 0, 0, 0.4f);
	private static Color RED_LINE = new Color(1, 0, 0, 0.7f);
	private static Color GREEN_CIRCLE = new Color(0, 1, 0, 0.4f);
	private static Color GREEN_LINE = new Color(0, 1, 0, 0.7f);
	private static Color DEFAULT_CIRCLE = new Color(1, 1, 1, 0.4f);
	private static Color DEFAULT_LINE = new Color(0, 0, 0, 0.7f);
	private static Color DEFAULT_COOLDOWN = new Color(1, 1, 1, 0.4f);
	
	public void Start()
	{
		// Drawing just beyond the near clip plane keeps the GL geometry from being clipped.
		this.nearClip = this.camera.nearClipPlane + 0.01f;

		this.CacheReferences();
		
		this.linePoints = new Vector2[16];
		this.circlePoints = new Vector2[16];
		this.coolDownPoints = new Vector2[32];
		this.coolDownEndPoints = new Vector2[2];
		this.coolDownTotalSeconds = 1;
		this.coolDownRemainSeconds = 0;
		this.coolDownNeededPoints = 0;
		this.currentAccuracy = this.accuracyUnscoped;
	}
	
	public override void Begin()
	{
		Vector3 crosshairWorldPos = DuelManager.duelScene.crosshairCenterPos;
		// Moves the drawing down or up so the crosshair centre lines up with the scene's crosshair
		// position, converted with ScreenToViewportPoint.
		this.yOffset += this.cameraRef.ScreenToViewportPoint(crosshairWorldPos).y - this.transformRef.position.y;
		// centerPos is the crosshair centre in screen pixels, returned by GetTheCenterPos.
		this.centerPos = this.cameraRef.ViewportToScreenPoint(new Vector3(this.transformRef.position.x, 
		                                                                  this.transformRef.position.y + this.yOffset,
		                                                                  this.nearClip));
		this.CalculateVertexes();
	}
	
	public void OnDestroy()
	{
		this.lineMaterial = null;
	}

	private void CalculateVertexes()
	{
		float outer = this.crosshairWidth;
		// With accuracy 50 and width 0.08, inner is 0.04: the arms run from 0.04 to 0.08, and the
		// circle radius becomes 0.03.
		float inner = this.currentAccuracy / 100.0f * this.crosshairWidth;
		this.UpdateVertexes(outer, inner);
	}

	private void UpdateVertexes(float outer, float inner)
	{
		float ratio = (float)this.camera.pixelWidth / this.camera.pixelHeight;
		float desireInner;

		// The arms are dropped when less than 0.01 of arm would show, and always while scoped.
		if (inner + 0.01f > outer || isScope)
		{
			this.drawLines = false;
		}
		else 
		{
			this.drawLines = true;
			
			float half = this.lineWidth / 2;
			float yCorrected = half * ratio;
			// Four quads of four corners each: left, top, right, bottom. Horizontal arms get their
			// thickness in y, scaled by the aspect ratio; vertical arms get their length scaled.
			this.linePoints[0] = new Vector2(-outer, this.yOffset - yCorrected);
			this.linePoints[1] = new Vector2(-outer, this.yOffset + yCorrected);
			this.linePoints[2] = new Vector2(-inner, this.yOffset + yCorrected);
			this.linePoints[3] = new Vector2(-inner, this.yOffset - yCorrected);
			this.linePoints[4] = new Vector2(-half, outer * ratio + this.yOffset);
			this.linePoints[5] = new Vector2(half, outer * ratio + this.yOffset);
			this.linePoints[6] = new Vector2(half, inner * ratio + this.yOffset);
			this.linePoints[7] = new Vector2(-half, inner * ratio + this.yOffset); 
			this.linePoints[8] = new Vector2(outer, 0 + this.yOffset + yCorrected);
			this.linePoints[9] = new Vector2(outer, 0 + this.yOffset - yCorrected);
			this.linePoints[10] = new Vector2(inner, 0 + this.yOffset - yCorrected);
			this.linePoints[11] = new Vector2(inner, 0 + this.yOffset + yCorrected);
			this.linePoints[12] = new Vector2(half, -outer * ratio + this.yOffset);
			this.linePoints[13] = new Vector2(-half, -outer * ratio + this.yOffset);
			this.linePoints[14] = new Vector2(-half, -inner * ratio + this.yOffset);
			this.linePoints[15] = new Vector2(half, -inner * ratio + this.yOffset);
		}

		// The circle is kept 0.01 inside the arms' inner ends; a radius at or below zero is not
		// drawn.
		desireInner = inner - 0.01f;
		if (desireInner <= 0)
		{
			this.drawInnerCircle = false;
		}
		else
		{
			this.drawInnerCircle = true;

			// 16 points spaced 2π/16 apart make the edge of a triangle fan around the centre.
			float step = (2.0f * Mathf.PI) / this.circlePoints.Length;
			float angle = 0;
			for(int i=0; i<this.circlePoints.Length; i++)
			{
				this.circlePoints[i] = new Vector2(desireInner * Mathf.Sin(angle), 
				                                   desireInner * Mathf.Cos(angle) * ratio
				                                   + this.yOffset); 
				angle += step;
			}
		}

		if (this.coolDownRemainSeconds > 0)
		{
			// The remaining fraction sets the arc's angle. The 32 slots hold 16 inner/outer pairs
			// spaced 2π/16 apart. With half the time left, the angle is π and 16 points (8 pairs)
			// are filled.
			float angle = (2.0f * Mathf.PI) * this.coolDownRemainSeconds / this.coolDownTotalSeconds;
			float step = 2.0f * Mathf.PI / (this.coolDownPoints.Length / 2);
			float xOnCircle;

			this.coolDownNeededPoints = 2 * Mathf.CeilToInt((this.coolDownPoints.Length / 2) * (angle / (2 * Mathf.PI)));
			for(int i=0; i<this.coolDownNeededPoints / 2; i++)
			{
				xOnCircle = step * i;
				this.coolDownPoints[2 * i] = new Vector2(-this.coolDownRadius * Mathf.Sin(xOnCircle),
				                                         this.coolDownRadius * Mathf.Cos(xOnCircle) * ratio + this.yOffset);
				this.coolDownPoints[2 * i + 1] = new Vector2(-(this.coolDownRadius + this.coolDownWidth) * Mathf.Sin(xOnCircle),
				                                             (this.coolDownRadius + this.coolDownWidth) * Mathf.Cos(xOnCircle) * ratio + this.yOffset);
			}

			// The exact end angle gets its own pair, so the arc ends where the time says rather
			// than on a 16-step boundary.
			xOnCircle = angle;
			this.coolDownEndPoints[0] = new Vector2(-this.coolDownRadius * Mathf.Sin(xOnCircle),
			                                        this.coolDownRadius * Mathf.Cos(xOnCircle) * ratio + this.yOffset);
			this.coolDownEndPoints[1] = new Vector2(-(this.coolDownRadius + this.coolDownWidth) * Mathf.Sin(xOnCircle),
			                                        (this.coolDownRadius + this.coolDownWidth) * Mathf.Cos(xOnCircle) * ratio + this.yOffset);

			// The countdown happens here, once per Update frame, and is clamped at zero, which
			// turns the ring off.
			this.coolDownRemainSeconds -= Time.deltaTime;
			if (this.coolDownRemainSeconds < 0)
			{
				this.coolDownRemainSeconds = 0;
			}
		}
	}

	private void UpdateColor(Color lineColor, Color circleColor)
	{
		this.curCircleColor = circleColor;
		this.curLineColor = lineColor;
	}

	public void ChangeToGreenColor()
	{
		this.UpdateColor(Crosshair.GREEN_LINE, Crosshair.GREEN_CIRCLE);
	}

	public void ChangeToRedColor()
	{
		this.UpdateColor(Crosshair.RED_LINE, Crosshair.RED_CIRCLE);
	}

	public void ChangeToDefaultColor()
	{
		this.UpdateColor(Crosshair.DEFAULT_LINE, Crosshair.DEFAULT_CIRCLE);
	}

	public void OnPostRender()
	{
		if (this.stopPostRender)
		{
			return;
		}

		// Vertex data is relative, so the transform position is added to each vertex at draw time.
		Vector3 curPos = this.transformRef.position;

		GL.PushMatrix();
		this.lineMaterial.SetPass(0);
		GL.LoadOrtho();
		
		if (this.drawLines)
		{
			Vector3[] linePoints = new Vector3[this.linePoints.Length];
			for(int i=0; i<this.linePoints.Length; i++)
			{
				linePoints[i] = new Vector3(this.linePoints[i].x, this.linePoints[i].y, this.nearClip) + curPos;
			}
			
			GL.Begin(GL.QUADS);
			GL.Color(this.curLineColor);
			foreach(Vector3 point in linePoints)
			{
				GL.Vertex3(point.x, point.y, point.z);
			}
			
			GL.End();
		}
		
		if (this.drawInnerCircle)
		{
			Vector3[] circlePoints = new Vector3[this.circlePoints.Length];
			for(int i=0; i<this.circlePoints.Length; i++)
			{
				circlePoints[i] = new Vector3(this.circlePoints[i].x, this.circlePoints[i].y, this.nearClip) + curPos;
			}
			float origY = curPos.y + this.yOffset;
			
			GL.Begin(GL.TRIANGLES);
			GL.Color(this.curCircleColor);
			// Each triangle joins the centre to two neighbouring edge points; the extra triangle
			// after the loop closes the gap between the last point and the first.
			for(int i=0; i<circlePoints.Length-1; i++)
			{
				GL.Vertex3(curPos.x, origY, curPos.z);
				GL.Vertex3(circlePoints[i].x, circlePoints[i].y, circlePoints[i].z);
				GL.Vertex3(circlePoints[i+1].x, circlePoints[i+1].y, circlePoints[i+1].z);
			}
			
			GL.Vertex3(this.transform.position.x, origY, this.nearClip);
			GL.Vertex3(circlePoints[circlePoints.Length-1].x, circlePoints[circlePoints.Length-1].y, circlePoints[circlePoints.Length-1].z);
			GL.Vertex3(circlePoints[0].x, circlePoints[0].y, circlePoints[0].z);
			
			GL.End();
		}
		
		if (this.drawCoolDown && this.coolDownRemainSeconds > 0 && this.coolDownNeededPoints > 0)
		{
			Vector3[] points = new Vector3[this.coolDownNeededPoints + 2];
			for(int i=0; i<this.coolDownNeededPoints; i++)
			{
				points[i] = new Vector3(this.coolDownPoints[i].x, this.coolDownPoints[i].y, this.nearClip) + curPos;
			}
			points[this.coolDownNeededPoints] = new Vector3(this.coolDownEndPoints[0].x, this.coolDownEndPoints[0].y, this.nearClip) + curPos;
			points[this.coolDownNeededPoints + 1] = new Vector3(this.coolDownEndPoints[1].x, this.coolDownEndPoints[1].y, this.nearClip) + curPos;
			
			GL.Begin(GL.QUADS);
			GL.Color(this.curCoolDownColor);
			int numSquares = this.coolDownNeededPoints / 2;
			// Quads join consecutive inner/outer pairs. The last quad joins the final pair to the
			// end-angle pair stored just past them, at indices numSquares*2 and +1.
			for(int i=0; i<numSquares-1; i++)
			{
				GL.Vertex3(points[2*i+2].x, points[2*i+2].y, points[2*i+2].z);
				GL.Vertex3(points[2*i+3].x, points[2*i+3].y, points[2*i+3].z);
				GL.Vertex3(points[2*i+1].x, points[2*i+1].y, points[2*i+1].z);
				GL.Vertex3(points[2*i].x, points[2*i].y, points[2*i].z);
			}
			
			GL.Vertex3(points[2* numSquares].x, points[2*numSquares].y, points[2*numSquares].z);
			GL.Vertex3(points[2*numSquares+1].x, points[2*numSquares+1].y, points[2*numSquares+1].z);
			GL.Vertex3(points[2*numSquares-1].x, points[2*numSquares-1].y, points[2*numSquares-1].z);
			GL.Vertex3(points[2*numSquares-2].x, points[2*numSquares-2].y, points[2*numSquares-2].z);
			GL.End();
		}
		GL.PopMatrix();
	}

	public void Update()
	{
		if (this.animateDirection != 0)
		{
			// Mathf.Lerp clamps percent to 1, so a late frame still lands exactly on the target.
			// The animation ends on the first frame past 1.
			float percent = (Time.time - this.animateStart) / this.scopeDuration;
			if (this.animateDirection == 1)
			{
				this.currentAccuracy = Mathf.Lerp(this.accuracyUnscoped, this.accuracyScoped, percent);
			}
			else if (this.animateDirection == -1)
			{
				this.currentAccuracy = Mathf.Lerp(this.accuracyScoped, this.accuracyUnscoped, percent);
			}
			
			if (percent > 1)
			{
				this.animateDirection = 0;
			}
		}

		// Vertices are rebuilt every frame whatever the state, which also advances the cooldown
		// countdown.
		this.CalculateVertexes();
	}

	public void Shake(string weaponType, bool isAiming)
	{
		// Any type other than "Shotgun" or "Rifle" gets the revolver shake.
		if (weaponType == "Shotgun")
		{
			this.animation.Play(this.shotgunShakeAniamtion);
		}
		else if (weaponType == "Rifle")
		{
			if (isAiming)
			{
				this.animation.Play(this.rifleAimFireShakeAnimation);
			}
			else
			{
				this.animation.Play(this.rifleFireShakeAnimation);
			}
		}
		else // default: revolver type
		{
			this.animation.Play(this.revolverShakeAnimation);
		}
	}
	
	public void Zoom()
	{
		this.animateDirection = 1;
		this.animateStart = Time.time;
	}
	
	public void Unzoom()
	{
		this.animateDirection = -1;
		this.animateStart = Time.time;
	}
	
	public Vector3 GetTheCenterPos()
	{
		return this.centerPos;
	}
	
	public void CoolDown(float seconds)
	{
		// Total and remaining start equal, so the ring begins full and shrinks to nothing over
		// `seconds`.
		this.coolDownRemainSeconds = this.coolDownTotalSeconds = seconds;
	}
}
