using UnityEngine;

public partial class gameManager {

	/// <summary>
	/// Called once a burst's balls have landed. The flown balls go, and each landing adds a ball of
	/// the mover's colour to its cell and takes it over, which may burst it in turn; the chain ends
	/// when nothing bursts. Only a burst can take a colour's last ball, and the first burst comes
	/// after every colour has moved, so from then on Update keeps checking for a winner.
	/// </summary>
	private void turnEnds()
	{
		newPlopsAt.Clear();
		foreach(ballStruct b in balls)
		{
			newPlopsAt.Add(b.to);
			Destroy(b.ballObj);
		}
		balls.Clear();
		isAnimating = false;
		startCheckingWinner = true;

		foreach(Vector3 at in newPlopsAt)
		{
			for(int i=0;i<maxX;++i)
			{
				for(int j=0;j<maxY;++j)
				{
					float _x,_y;
					convertPos(i,j,out _x,out _y);
					if((_x-at.x)*(_x-at.x)+(_y-at.y)*(_y-at.y) < 1)
					{
						plopSphereAt(i,j);
					}
				}
			}
		}
	}
}
