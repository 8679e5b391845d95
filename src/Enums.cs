/// <summary>
/// Brick, broken-piece colour, enemy and enemy-bullet kinds. TypeEnemy's order matters, because map
/// letters select it by position.
/// </summary>
public enum TypeBrickCoin
{
	normal,
	brick_hoicham_coin,
	brick_nam,
	brick_hoa,
	brick_coin_hoa,
	brick_sao,
	gift_brick
}

public enum ColorBroken
{
	yelow,
	blue,
	gray,
	violet,
	gift
}

public enum TypeEnemy
{
	Enemy,
	Enemy2,
	Enemy3,
	Enemy4,
	Enemy_Nhim,
	Enemy_Run_MapBang,
	Enemy_NguoiTuyet,
	Enemy_Fire_Samac,
	Enemy_Run_Samac,
	Enemy_Ghost_Ham
}

public enum TypeBulletEnemy
{
	normal,
	Bullet_NguoiTuyet,
	Bullet_Fire_Samac
}
