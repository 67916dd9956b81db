// The tunnel's vertex shader: passes the full-screen corners and their texture coordinates
// (-1 to 1) through. posFixup and the last three lines are what MonoGame's OpenGL runtime expects.
uniform vec4 posFixup;
attribute vec4 vs_v0;
attribute vec4 vs_v1;
varying vec4 vTexCoord0;

void main()
{
	gl_Position = vs_v0;
	vTexCoord0 = vs_v1;
	gl_Position.y = gl_Position.y * posFixup.y;
	gl_Position.xy += posFixup.zw * gl_Position.ww;
	gl_Position.z = gl_Position.z * 2.0 - gl_Position.w;
}
