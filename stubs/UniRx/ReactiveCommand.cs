// Stand-in for UniRx's ReactiveCommand: an observable of Unit, handed on to System.Reactive's Subject.
using System;
using System.Reactive;
using System.Reactive.Subjects;

namespace UniRx
{
    public class ReactiveCommand : IObservable<Unit>
    {
        private readonly Subject<Unit> trigger = new Subject<Unit>();

        public ReactiveCommand(IObservable<bool> canExecuteSource) { }

        public IDisposable Subscribe(IObserver<Unit> observer) { return trigger.Subscribe(observer); }

        /// <summary>Runs the command: its subscribers get a Unit. Answers whether it could run (always, with no source that forbids it).</summary>
        public bool Execute()
        {
            trigger.OnNext(Unit.Default);
            return true;
        }
    }
}
