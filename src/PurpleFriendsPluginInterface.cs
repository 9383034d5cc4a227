/// <summary>
/// Implementations get the app code through Initialize; type of StartFloatingADUI is one of the
/// PurpleFriendsPlugin FLOATING_AD_* values.
/// </summary>
public interface PurpleFriendsPluginInterface
{
	void Initialize(string appCode);
	void StartFloatingADUI(int type);
	void StopFloatingBtnUIService();
	void ShowFloatingADUI();
	void HideFloatingADUI();
	void Terminate();
	void SetMovable();
	void SetFBInitPosition(int x, int y);
}
