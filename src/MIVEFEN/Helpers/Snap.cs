/*
 * Positions an object at a screen edge, corner or centre, converted to world space through a
 * camera. Alternatively it places the object at margin offsets from a reference transform.
 * floatType picks which of x and y follow. After the inherited Apply it raises
 * onLauoutOperationEnded and then calls CleanUp.
 */
namespace MIVEFEN.Helpers
{
	using UnityEngine;
	using UnityEngine.UI;

	public class Snap : LayoutTemplate, ILayout, IEventReceiver
	{
		#region EVENTS
		#region IMPLEMENTATION OF ILAYOUT
		public event System.Action onLauoutOperationEnded;
		#endregion IMPLEMENTATION OF ILAYOUT
		#endregion

		#region OPTIONS
		[Header("Specific options:")]
		public Camera cam;
		public ESnapTarget targetSnapType = ESnapTarget.snapToScreen;
		public EFloatHorisontal horisontalPosition;
		public EFloatVertical verticalPosition;
		public Transform reference;
		#endregion OPTIONS

		#region OPTIONAL
		public Rect margin = new Rect(0.00f, 0.00f, 0.00f, 0.00f);
		public EFloatAxis floatType = EFloatAxis.x_and_y;
		#endregion OPTIONAL

		#region ENUM DATA

		public enum EFloatAxis
		{
			x,
			y,
			x_and_y
		}
		public enum EFloatHorisontal
		{
			Left,
			Right,
			Center
		}
		public enum EFloatVertical
		{
			Up,
			Down,
			Center
		}
		public enum ESnapTarget
		{
			snapToScreen,
			snapToReferencedObject
		}
		#endregion ENUM DATA

		#region OVERRIDE METHODS
		protected override void RunLayout(EPriority priority)
		{
			// Runs only when Device.ScreenAspect is Ratio169, unless forceOnAllAspects is set.
			if (!forceOnAllAspects && Device.ScreenAspect != ScreenRatio.Ratio169)
				return;

			if (cam == null)
			{
				cam = Camera.main;
				if (cam == null)
				{
					cam = Camera.current;
				}
			}

			// ScreenToWorldPoint treats z as distance from the camera. For a camera at z = -10
			// facing +z, the point lands on world z = 0.
			Vector3 screenPosition = new Vector3(0f, 0f, -cam.transform.position.z);



			switch (horisontalPosition)
			{
				case EFloatHorisontal.Left:
					// Screen pixels start bottom-left, so margin x is the left edge, y the top,
					// width the right and height the bottom. Center ignores margins.
					screenPosition.x = 0 + margin.x;
					break;
				case EFloatHorisontal.Right:
					screenPosition.x = Screen.width - margin.width;
					break;
				case EFloatHorisontal.Center:
					// Integer division: a 1025-pixel-wide screen gives 512.
					screenPosition.x = Screen.width / 2;
					break;
			}

			switch (verticalPosition)
			{
				case EFloatVertical.Up:
					screenPosition.y = Screen.height - margin.y;
					break;
				case EFloatVertical.Down:
					screenPosition.y = 0 + margin.height;
					break;
				case EFloatVertical.Center:
					screenPosition.y = Screen.height / 2;
					break;
			}

			screenPosition = cam.ScreenToWorldPoint(screenPosition);

			// Axes not chosen by floatType keep their current value in the inherited
			// transformPosition.
			if (floatType == EFloatAxis.x)
			{
				transformPosition.x = screenPosition.x;
			}
			if (floatType == EFloatAxis.y)
			{
				transformPosition.y = (screenPosition.y);
			}
			if (floatType == EFloatAxis.x_and_y)
			{
				transformPosition.x = screenPosition.x;
				transformPosition.y = (screenPosition.y);
			}

			// Reference snapping replaces the screen result. Margins become world-unit offsets
			// from the reference, mapped to sides as above, and Center adds none.
			if (targetSnapType == ESnapTarget.snapToReferencedObject)
			{
				float addX = 0.00f;
				float addY = 0.00f;
				if (horisontalPosition == EFloatHorisontal.Left)
				{
					addX += margin.x;
				}
				else if (horisontalPosition == EFloatHorisontal.Right)
				{
					addX -= margin.width;
				}

				if (verticalPosition == EFloatVertical.Up)
				{
					addY += margin.y;

				}
				else if (verticalPosition == EFloatVertical.Down)
				{
					addY -= margin.height;
				}

				// Starts from the current position so that axes not chosen by floatType stay put.
				screenPosition = _transform.position;

				if (floatType == EFloatAxis.x)
				{
					screenPosition.x = reference.position.x + addX;
				}
				if (floatType == EFloatAxis.y)
				{
					screenPosition.y = reference.position.y + addY;
				}
				if (floatType == EFloatAxis.x_and_y)
				{
					screenPosition.x = reference.position.x + addX;
					screenPosition.y = reference.position.y + addY;
				}

				transformPosition = screenPosition;
			}

			Apply();
			// Listeners run after Apply, so they see the snapped position, and before CleanUp.
			if (onLauoutOperationEnded != null)
			{
				onLauoutOperationEnded();
			}
			CleanUp();
		}
		#endregion OVERRIDE METHODS

		#region IMPLEMENTATION OF ILAYOUT
		public void ManuallyRunLayoutOperation()
		{
		}
		#endregion IMPLEMENTATION OF ILAYOUT

		/// <summary>
		/// Snaps again once the object it is told about has been laid out, such as its reference.
		/// </summary>
		public void OnEventEndedReceiver()
		{
			RunLayout(priority);
		}
	}
}
