/// <summary>
/// Loads the guest table for the current activity level, or for the shop folder of
/// GameBean.select_chapter with the given chapter and level, skipping the header row. Each row
/// gives guestExp in column 1, guestShowCD in column 2 and up to three wanted foods in columns 3 to
/// 5. A non-negative column 5 means three foods; otherwise a non-negative column 4 means two, and
/// otherwise one. Food j takes comma-separated seasoning ids from column 6+j, and needFoodNumMax
/// totals the foods over all guests.
/// </summary>
public class GuestData
{
	public int[] guestExp;
	public float[] guestShowCD;
	public GuestWantFood[] guestWantFood;

	public int needFoodNumMax = 0;

	public GuestData(int chapter,int level)
	{
		string _text = string.Empty;
		if (ActivityMananger.isPlayActivityMode) {
			_text = MyTools.loadTxt ("Activity/guest_" + ActivityMananger.progress_chapter + "_" + ActivityMananger.progress_level);
		} else {
			_text = MyTools.loadTxt ("Shop_" + (GameBean.select_chapter + 1) + "/guest_" + chapter + "_" + level);	// 0章数字为1
		}
		string[] _lines = MyTools.splitTxt (_text);

		guestExp = new int[_lines.Length - 1];
		guestShowCD = new float[_lines.Length - 1];
		guestWantFood = new GuestWantFood[_lines.Length - 1];
		for (int j = 0; j < guestWantFood.Length; j++) {
			guestWantFood [j] = new GuestWantFood ();
		}
		for (int i = 0; i < guestExp.Length; i++) {
			string[] _columns = _lines [i + 1].Split ('\t');
			guestExp [i] = int.Parse (_columns [1]);
			guestShowCD [i] = float.Parse (_columns [2]);

			int _num = 1;	// 需要食物的类型数量
			if (int.Parse (_columns [5]) >= 0) {
				_num = 3;
			} else if (int.Parse (_columns [4]) >= 0) {
				_num = 2;
			}

			guestWantFood[i].type = new int[_num];
			guestWantFood[i].Seasoning = new int[_num][];
			needFoodNumMax += guestWantFood [i].type.Length;

			for (int j = 0; j < _num; j++) {
				guestWantFood [i].type [j] = int.Parse (_columns [3 + j]);

				string[] _seasonings = _columns [6 + j].Split (',');
				guestWantFood [i].Seasoning [j] = new int[_seasonings.Length];
				for (int k = 0; k < _seasonings.Length; k++) {
					guestWantFood [i].Seasoning [j] [k] = int.Parse (_seasonings [k]);
				}
			}
		}
	}

	public class GuestWantFood
	{
		public int[] type;
		public int[][] Seasoning;
	}
}
