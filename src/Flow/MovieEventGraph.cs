/*
 * Flow graph type that adds nothing to its base graph.
 */
namespace Fenratro.Flow
{
	public class MovieEventGraph : BaseFlowGraph
	{
	}
}
