// Stand-in for the bike's driving component: its physics and the rider's input are not in these
// scripts; the game only turns it on and off.
public class BikeControl : UnityEngine.MonoBehaviour { }
