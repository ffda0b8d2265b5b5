// Stand-in for Prime31 Etcetera's PhotoPromptType: which sources the photo picker offers.
public enum PhotoPromptType
{
	CameraAndAlbum
}
