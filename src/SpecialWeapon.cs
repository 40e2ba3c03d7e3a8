/// <summary>
/// A weapon fired from a HUD special button (see SpecialWeaponButton). A charge count of -1 means
/// the weapon has no charges, only a recharge time.
/// </summary>
public interface SpecialWeapon {
	bool IsSpecialReady();
	void FireSpecial();
	int GetChargesLeft();
}
