using System.Collections.Generic;

namespace Battle.Datas
{
	/// <summary>
	/// A player's skill status in a match: the four values (contact, power, agility, mental) that
	/// the start-of-match skills and the skills during the match give.
	/// </summary>
	public class PlayerStatusData
	{
		/// <summary>
		/// One skill's four values; a new one holds four zeros.
		/// </summary>
		public class SkillData
		{
			public SkillData()
			{
				Values = new float[4];
			}

			public int Id { get; set; }

			public float[] Values { get; set; }

			public float Total
			{
				get
				{
					float total = 0;
					foreach (float value in Values)
					{
						total += value;
					}
					return total;
				}
			}
		}

		public PlayerStatusData()
		{
			SkillValue = new SkillData();
			StartValue = new SkillData();
			StartBuff = new List<SkillData>();
			StartDebuff = new List<SkillData>();
		}

		/// <summary>
		/// The values the skills during the match give, as the server last sent them.
		/// </summary>
		public SkillData SkillValue { get; set; }

		/// <summary>
		/// The values the start-of-match skills give.
		/// </summary>
		public SkillData StartValue { get; set; }

		public List<SkillData> StartBuff { get; private set; }

		public List<SkillData> StartDebuff { get; private set; }

		/// <summary>
		/// StartValue and SkillValue added value by value.
		/// </summary>
		public SkillData TotalValue
		{
			get
			{
				SkillData total = new SkillData();
				for (int i = 0; i < total.Values.Length; i++)
				{
					total.Values[i] = StartValue.Values[i] + SkillValue.Values[i];
				}
				return total;
			}
		}
	}
}
