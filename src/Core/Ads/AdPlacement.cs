/*
 * Immutable record of an ad placement name with the reward name and amount it grants, exposed
 * through getters.
 */
namespace Core.Ads
{
	public class AdPlacement
	{
		private string rewardName;
		private int rewardAmount;
		private string placementName;

		public AdPlacement(string placementName, string rewardName, int rewardAmount)
		{
			this.placementName = placementName;
			this.rewardName = rewardName;
			this.rewardAmount = rewardAmount;
		}

		public string getRewardName()
		{
			return rewardName;
		}

		public int getRewardAmount()
		{
			return rewardAmount;
		}

		public string getPlacementName()
		{
			return placementName;
		}

		public override string ToString()
		{
			// For example ("video", "coins", 50) gives "video : coins : 50".
			return placementName + " : " + rewardName + " : " + rewardAmount;
		}
	}
}
