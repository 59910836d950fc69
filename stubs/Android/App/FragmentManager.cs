// Stand-in for android.app.FragmentManager / FragmentTransaction (Mono.Android). Commit queues the
// transaction on the UI loop (or, while the activity is still being created, until it starts);
// executing it runs the fragments' lifecycle.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Android.App
{
    public class FragmentManager : Java.Lang.Object
    {
        private readonly List<Fragment> _added = new List<Fragment>();
        private readonly List<FragmentTransaction> _pending = new List<FragmentTransaction>();

        internal FragmentManager(Activity host)
        {
            Host = host;
            host.Managers.Add(this);
        }

        internal Activity Host { get; }

        public virtual FragmentTransaction BeginTransaction() => new FragmentTransaction(this);

        public Fragment FindFragmentByTag(string tag) => _added.LastOrDefault(f => f.Tag == tag);

        /// <summary>
        /// Runs on any thread here, whereas Android requires the fragment host's main thread and
        /// throws IllegalStateException otherwise.
        /// </summary>
        public bool ExecutePendingTransactions()
        {
            bool any = false;
            while (true)
            {
                FragmentTransaction next;
                lock (_pending)
                {
                    if (_pending.Count == 0 || Host.State < Activity.Started && Host.State != Activity.Destroyed)
                    {
                        return any;
                    }
                    next = _pending[0];
                    _pending.RemoveAt(0);
                }
                Run(next);
                any = true;
            }
        }

        internal void Enqueue(FragmentTransaction transaction, bool now)
        {
            lock (_pending)
            {
                _pending.Add(transaction);
            }
            if (now)
            {
                ExecutePendingTransactions();
            }
            else
            {
                UiLoop.Post(() => ExecutePendingTransactions());
            }
        }

        internal void MoveAll()
        {
            foreach (Fragment fragment in _added.ToArray())
            {
                fragment.MoveTo(Math.Max(Host.State, Activity.Initial));
            }
        }

        private void Run(FragmentTransaction transaction)
        {
            foreach (FragmentTransaction.Op op in transaction.Ops)
            {
                Fragment f = op.Fragment;
                switch (op.Kind)
                {
                    case FragmentTransaction.OpKind.Add:
                        Add(f, op);
                        break;
                    case FragmentTransaction.OpKind.Remove:
                        Remove(f);
                        break;
                    case FragmentTransaction.OpKind.Show:
                        f.SetHidden(false);
                        break;
                    case FragmentTransaction.OpKind.Hide:
                        f.SetHidden(true);
                        break;
                }
            }
        }

        private void Add(Fragment f, FragmentTransaction.Op op)
        {
            // A fragment that is already added is skipped silently here, whereas Android's
            // FragmentManager throws IllegalStateException for it.
            if (_added.Contains(f))
            {
                return;
            }
            f.Id = op.ContainerId;
            f.Tag = op.Tag ?? f.Tag;
            f.Activity = Host;
            f.FragmentManager = this;
            Attach(f);
            _added.Add(f);
            f.MoveTo(Math.Max(Host.State, Activity.Initial));
        }

        private void Remove(Fragment f)
        {
            if (!_added.Remove(f))
            {
                return;
            }
            f.MoveTo(Activity.Initial);
            f.Activity = null;
            f.FragmentManager = null;
        }

        // The support manager sets its own typed manager on the fragment.
        internal virtual void Attach(Fragment f)
        {
        }
    }

    public class FragmentTransaction : Java.Lang.Object
    {
        internal enum OpKind
        {
            Add,
            Remove,
            Show,
            Hide
        }

        internal sealed class Op
        {
            public OpKind Kind;
            public Fragment Fragment;
            public int ContainerId;
            public string Tag;
        }

        private readonly FragmentManager _manager;
        private bool _committed;

        internal FragmentTransaction(FragmentManager manager)
        {
            _manager = manager;
        }

        internal List<Op> Ops { get; } = new List<Op>();

        internal FragmentManager Manager => _manager;

        private FragmentTransaction Push(OpKind kind, Fragment fragment, int containerId = 0, string tag = null)
        {
            Ops.Add(new Op { Kind = kind, Fragment = fragment ?? throw new ArgumentNullException(nameof(fragment)), ContainerId = containerId, Tag = tag });
            return this;
        }

        public FragmentTransaction Add(Fragment fragment, string tag) => Push(OpKind.Add, fragment, 0, tag);
        public FragmentTransaction Add(int containerViewId, Fragment fragment) => Push(OpKind.Add, fragment, containerViewId);
        public FragmentTransaction Add(int containerViewId, Fragment fragment, string tag) => Push(OpKind.Add, fragment, containerViewId, tag);
        public FragmentTransaction Remove(Fragment fragment) => Push(OpKind.Remove, fragment);
        public FragmentTransaction Show(Fragment fragment) => Push(OpKind.Show, fragment);
        public FragmentTransaction Hide(Fragment fragment) => Push(OpKind.Hide, fragment);

        /// <summary>
        /// There is no state-loss check here, whereas Android throws IllegalStateException when
        /// Commit is called after the activity has saved its instance state.
        /// </summary>
        public int Commit() => Enqueue(false);
        public void CommitNow() => Enqueue(true);

        private int Enqueue(bool now)
        {
            if (_committed)
            {
                throw new InvalidOperationException("commit already called");
            }
            _committed = true;
            _manager.Enqueue(this, now);
            return -1;
        }
    }
}
