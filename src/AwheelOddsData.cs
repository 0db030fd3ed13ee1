/// <summary>
/// Ten weights per stake, which spin sums against a roll from 0 to 999.
/// </summary>
public class AwheelOddsData
{
	public int[] odds = new int[10];
}
