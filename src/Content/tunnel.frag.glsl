// The tunnel's pixel shader. ps_uniforms_vec4[0] holds TunnelX, TunnelY and TunnelTime.
// The texture is mapped by the angle and the inverse distance of the texture coordinate,
// scaled by the shape values and moving with the time: a shape near 0 flattens the picture,
// a negative one turns it inside out. It darkens toward the centre.
uniform vec4 ps_uniforms_vec4[1];
uniform sampler2D ps_s0;
varying vec4 vTexCoord0;

void main()
{
	vec2 p = vTexCoord0.xy;
	float dist = max(length(p), 0.001);
	float angle = atan(p.y, p.x) / 6.2831853;
	vec2 uv = vec2(ps_uniforms_vec4[0].x * angle, ps_uniforms_vec4[0].y * 0.5 / dist + ps_uniforms_vec4[0].z * 0.25);
	gl_FragColor = texture2D(ps_s0, uv) * min(dist, 1.0);
}
