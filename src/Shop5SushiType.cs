/// <summary>
/// Non-negative values name five sushi kinds; negative values run down to none at -5.
/// </summary>
public enum Shop5SushiType {
	none = -5,
	jiemo = -4,
	zicai = -3,
	danhuangjiang = -2,
	kaoqiang = -1,
	Sanwenyu = 0,
	Zhangyu = 1,
	Jinaqiangyu = 2,
	Qingyu = 3,
	Manyu = 4,
}
