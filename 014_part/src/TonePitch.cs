/// <summary>
/// Note names that SoundScale uses as keys.
/// </summary>
public enum TonePitch
{
	A1,
	Bb1,
	B1,
	C2,
	Cx2,
	D2,
	Dx2,
	E2,
	F2,
	Fx2,
	G2,
	Gx2,
	A2,
	Bb2,
	B2,
	C3,
	Cx3,
	D3,
	Dx3,
	E3,
	F3,
	Fx3,
	G3,
	Gx3,
	A3,
	// Scale degrees of the major scale on A1, as sing sequences name their tones.
	First = A1,
	Third = Cx2,
	Fifth = E2,
	Sixth = Fx2,
}
