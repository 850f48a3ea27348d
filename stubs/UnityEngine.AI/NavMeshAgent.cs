// Stand-in for UnityEngine.AI's NavMeshAgent: there is no navigation mesh; the agent walks straight to its destination.
namespace UnityEngine.AI
{
    public sealed class NavMeshAgent : Behaviour
    {
        private bool hasPath;

        public float speed { get; set; } = 3.5f;
        private Vector3 destination;
        private bool isStopped;

        public bool SetDestination(Vector3 target)
        {
            destination = target;
            hasPath = true;
            return true;
        }

        public void Stop()
        {
            isStopped = true;
        }

        public void Resume()
        {
            isStopped = false;
        }

        // Moves speed units a second straight towards the destination, and stops there.
        internal override void EngineFrame()
        {
            if (!hasPath || isStopped) return;
            Vector3 way = destination - transform.position;
            float step = speed * Time.deltaTime;
            if (way.magnitude <= step)
            {
                transform.position = destination;
                hasPath = false;
            }
            else
            {
                transform.position += way * (step / way.magnitude);
            }
        }
    }
}
