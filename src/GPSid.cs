/// <summary>
/// Holds identifier strings as compile-time constants: 24 achievement IDs and one leaderboard ID,
/// each field name paired with an upper-case value.
/// </summary>
public static class GPSid
{
	/// <summary>
	/// Being const, each value is copied into every caller at compile time, so changing one means
	/// rebuilding the code that references it.
	/// </summary>
	public const string achievement_fleyssi = "ACHIEVEMENT_ID_FLEYSSI";
	public const string achievement_incremental = "ACHIEVEMENT_ID_INCREMENTAL";
	public const string achievement_labass_3lik = "ACHIEVEMENT_ID_LABASS_3LIK";
	public const string achievement_jawad = "ACHIEVEMENT_ID_JAWAD";
	public const string achievement_ra3d = "ACHIEVEMENT_ID_RA3D";
	public const string achievement_khfif = "ACHIEVEMENT_ID_KHFIF";
	public const string achievement_lcapitaine = "ACHIEVEMENT_ID_LCAPITAINE";
	public const string achievement_moul_chkara = "ACHIEVEMENT_ID_MOUL_CHKARA";
	public const string achievement_l9irch = "ACHIEVEMENT_ID_L9IRCH";
	public const string achievement_s7i7 = "ACHIEVEMENT_ID_S7I7";
	public const string achievement_zr9a = "ACHIEVEMENT_ID_ZR9A";
	public const string achievement_mer7ba_f_z7am = "ACHIEVEMENT_ID_MER7BA_F_Z7AM";
	public const string achievement_lkrat = "ACHIEVEMENT_ID_LKRAT";
	public const string achievement_tyara = "ACHIEVEMENT_ID_TYARA";
	public const string achievement_lber9 = "ACHIEVEMENT_ID_LBER9";
	public const string achievement_boco_flouss = "ACHIEVEMENT_ID_BOCO_FLOUSS";
	public const string achievement_namir = "ACHIEVEMENT_ID_NAMIR";
	public const string achievement_makat_tfakch = "ACHIEVEMENT_ID_MAKAT_TFAKCH";
	public const string achievement_nitro = "ACHIEVEMENT_ID_NITRO";
	public const string achievement_lmle3e9 = "ACHIEVEMENT_ID_LMLE3E9";
	/// <summary>
	/// The only leaderboard entry: its value carries the LEADERBOARD_ID_ prefix, while every other
	/// constant here carries ACHIEVEMENT_ID_.
	/// </summary>
	public const string leaderboard_z7am_leaderboard = "LEADERBOARD_ID_Z7AM";
	/// <summary>
	/// Achievements continue after the leaderboard entry, so the list is not grouped by kind.
	/// </summary>
	public const string achievement_rak_wa3er = "ACHIEVEMENT_ID_RAK_WA3ER";
	public const string achievement_lm3lem = "ACHIEVEMENT_ID_LM3LEM";
	public const string achievement_turbo = "ACHIEVEMENT_ID_TURBO";
	public const string achievement_dayski = "ACHIEVEMENT_ID_DAYSKI";
}
