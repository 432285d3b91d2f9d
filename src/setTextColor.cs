using UnityEngine;

/// <summary>
/// Cycles the renderer colour through myColors in order and wraps back to the first; with zero
/// colours it uses defColor, with one it stays still.
/// </summary>
public class setTextColor : MonoBehaviour {
	
	public Color defColor = Color.white;
	public Color[] myColors;
	public float changeTime = 1.0f;
	
	private float myTime = 0.0f;
	private int fromColorIdx = 0;
	private int toColorIdx = 1;
	
	void Start()
	{
		if( myColors.Length == 0)
		{
			renderer.material.color = defColor;
		}
		else
		{
			renderer.material.color = myColors[0];
		}
	}

	void Update () {
		if(myColors.Length > 1)
		{
			myTime += Time.deltaTime;

			// The Lerp factor is the elapsed share of changeTime, so the blend completes as the
			// next colour is taken.
			renderer.material.color = Color.Lerp(myColors[fromColorIdx], myColors[toColorIdx], myTime / changeTime);

			if (myTime >= changeTime)
			{
				myTime = 0.0f;
				fromColorIdx = toColorIdx;
				toColorIdx++;
				if (toColorIdx > myColors.Length-1)
				{
					toColorIdx = 0;
				}
			}
		}
	}
}
