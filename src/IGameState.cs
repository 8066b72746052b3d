using XNACS1Lib.XNACS1Lib.GamePadSupport;
namespace RunnuR
{
    public interface IGameState
    {
        /// <summary>
        /// Returning a different state switches the game loop to it.
        /// </summary>
        GameLoop.state update(GamePadStruct input);//should return current state
    }
}
