/*
 * Builds numbered missions whose kind, goal and reward follow from the index, and advances one
 * from game events. OnScore and OnCurrency feed OnProgress, which counts only matching events
 * while the mission is NORMAL. OnMenu and OnFinish clear unfinished progress.
 */
namespace Telretor.Application
{
    // Mission N: odd N score points in one game, even N collect coins in one game; goals grow with N.
    public class Mission
    {
        public enum State { NORMAL, COMPLETE }
        public enum Kind { SCORE, CURRENCY }

        public State state;
        public Kind kind;
        public int index;
        public int goal;
        public int reward;
        public int progress;

        protected Controller controller;

        public Mission(Controller controller, int index)
        {
            this.controller = controller;
            this.index = index;
            // Index 1 gives (0 % 2) SCORE, goal 10 * (2 / 2) = 10, reward 25. Index 2 gives
            // CURRENCY, goal 3 * (3 / 2) = 3 with integer division, reward 50. Index 3 gives
            // SCORE, goal 20, reward 75.
            kind = (Kind)((index - 1) % 2);
            goal = (kind == Kind.SCORE ? 10 : 3) * ((index + 1) / 2);
            reward = 25 * index;
        }

        public int GetIndex()
        {
            return index;
        }

        public string GetDescription()
        {
            switch (kind)
            {
                case Kind.SCORE: return $"Score {goal} points in one game";
                default: return $"Collect {goal} coins in one game";
            }
        }

        protected virtual void OnProgress(Kind kind, int value)
        {
            if (state != State.NORMAL || this.kind != kind) return;
            progress += value;
            // Reaching or passing the goal sets COMPLETE, so the early return above keeps
            // OnMissionComplete from firing twice and later events add no progress.
            if (progress >= goal)
            {
                state = State.COMPLETE;
                controller.environment.OnMissionComplete();
            }
        }

        // A game that ends without reaching the goal starts the count over.
        protected virtual void OnGameEnd()
        {
            if (state == State.NORMAL) progress = 0;
        }

        public virtual void OnMenu() { OnGameEnd(); }
        public virtual void OnGame() { }
        public virtual void OnFinish() { OnGameEnd(); }
        public virtual void OnRevive() { }
        public virtual void OnStore() { }
        public virtual void OnRent() { }
        public virtual void OnMore() { }
        public virtual void OnWheel() { }
        public virtual void OnCapture() { }
        public virtual void OnPromotion() { }

        public virtual void OnCurrency(int value) { OnProgress(Kind.CURRENCY, value); }
        public virtual void OnScore(int value) { OnProgress(Kind.SCORE, value); }
        public virtual void OnJump(int value) { }
        public virtual void OnBoost(int value) { }
    }
}
