/// <summary>
/// The lesson being played, as the lesson menu chose it: where it sits (subject, packet, levels,
/// names) and where its content is (content file and table, asset bundle).
/// </summary>
public static class CmLessonData
{
	public static string	pSubject				{ get; set; }
	public static string	pPacket					{ get; set; }
	public static string	pContentLevel			{ get; set; }
	public static int		pGamePlayLevel			{ get; set; }
	public static string	pLessonDisplayName		{ get; set; }
	public static string	pLessonID				{ get; set; }
	public static string	pContentFile			{ get; set; }
	public static string	pContentTableName		{ get; set; }
	public static string	pAssetBundleName		{ get; set; }
	public static int		pMinQuestionsPerRound	{ get; set; }
	/// <summary>
	/// Set once the lesson menu has filled these in; a game started without it uses its own.
	/// </summary>
	public static bool		pSetByLessonMenu		{ get; set; }
}
