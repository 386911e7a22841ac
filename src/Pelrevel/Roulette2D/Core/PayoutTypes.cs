/*
 * Lists roulette bet kinds, numbered explicitly from zero to eleven.
 */
namespace Pelrevel.Roulette2D.Core
{
	public enum PayoutTypes
	{
		Straight = 0,
		Split = 1,
		Street = 2,
		SixLane = 3,
		Corner = 4,
		Trio = 5,
		Basket = 6,
		RedBlack = 7,
		OddEven = 8,
		LowHig = 9,
		Columns = 10,
		Dozens = 11,
	}
}
