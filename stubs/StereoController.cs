// Stand-in for the Cardboard SDK's StereoController: an empty MonoBehaviour, so that
// CardboardRenderTarget.controller has its type. It steers no stereo cameras.
using UnityEngine;

public class StereoController : MonoBehaviour { }
