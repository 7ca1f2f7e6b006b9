// Stands in for OutLog (the community script that copies Unity's log to a file and the screen):
// Debug already writes to stdout and stderr here, so the component only has to exist.
using UnityEngine;

public class OutLog : MonoBehaviour { }
