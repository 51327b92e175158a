// The host's character prefabs, as the Resources folders held them: a citizen of every kind, the mounts, the skills and the skills' pooled effects.
using System.Collections.Generic;
using System.Linq;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using HyperLuminalGames;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using UnityStandardAssets.Utility;

namespace KingdomHost
{
    public static class Characters
    {
        const int IgnoreRaycast = 2;

        /// <summary>Kinds whose Citizens row has WeaponType 0: they work and do not seek a fight.</summary>
        static readonly HashSet<CitizenKind> unarmed = new HashSet<CitizenKind>
        {
            CitizenKind.Farmer, CitizenKind.FemaleFarmer, CitizenKind.Woodcutter, CitizenKind.Miner, CitizenKind.Fisherman,
            CitizenKind.Merchant, CitizenKind.FemaleMerchant, CitizenKind.Blacksmith, CitizenKind.Wizard, CitizenKind.Jester,
            CitizenKind.Bartender, CitizenKind.Doctor
        };

        public static void Register()
        {
            foreach (CitizenKind kind in System.Enum.GetValues(typeof(CitizenKind)))
            {
                CitizenKind k = kind;
                if (k != CitizenKind.none)
                {
                    Resources.Register("Prefabs/Characters/" + k, () => Citizen(k));
                }
            }
            foreach (Mounts mount in System.Enum.GetValues(typeof(Mounts)))
            {
                Mounts m = mount;
                Resources.Register("Prefabs/Mounts/" + m, () => Mount(m));
            }
            foreach (string skill in SkillNames())
            {
                string s = skill;
                Resources.Register("Prefabs/Skills/" + s, () => Skill(s));
            }
        }

        /// <summary>Every skill class of the game: the Skills table names them and their prefabs.</summary>
        public static string[] SkillNames()
        {
            return typeof(SkillStats).Assembly.GetTypes().Where(t => t.IsSubclassOf(typeof(SkillStats))).Select(t => t.Name).OrderBy(n => n).ToArray();
        }

        /// <summary>The pool item a skill shows (SkillsPoolingSystem, item named after the skill): an effect that can follow a citizen.</summary>
        public static GameObject SkillEffect(string name)
        {
            return Resources.BuildAsset(() =>
            {
                GameObject effect = new GameObject(name + "Effect");
                effect.tag = "Effect";
                effect.layer = IgnoreRaycast;
                effect.AddComponent<FollowGameObject>();
                return effect;
            });
        }

        /// <summary>
        /// Children: 0 Body (hidden at work, the point arrows aim at), 1 Weapon with its Tip (hidden
        /// at work), 2 Shield, and the King's Marker last.
        /// </summary>
        static GameObject Citizen(CitizenKind kind)
        {
            bool ranged = kind == CitizenKind.Ranger || kind == CitizenKind.Wizard;
            GameObject root = new GameObject(kind.ToString());
            root.tag = "Citizen";
            Make.Object("Body", root.transform);
            GameObject weapon = Make.Object("Weapon", root.transform, new Vector3(0.4f, 1.2f, 0.4f));
            Make.Object("Tip", weapon.transform, new Vector3(0.4f, 1.2f, 0.9f));
            GameObject shield = Make.Object("Shield", root.transform, new Vector3(-0.4f, 1.2f, 0.3f));

            CitizenStats stats = root.AddComponent<CitizenStats>();
            stats.weapon = weapon;
            stats.shield = shield;
            stats.WeaponType = kind == CitizenKind.Ranger ? 2 : unarmed.Contains(kind) ? 0 : 1;
            stats.ProjectileWeapon = ranged;
            stats.combatAttitude = ranged || !unarmed.Contains(kind);
            if (ranged)
            {
                stats.Combat_Distance = 7f;
            }
            if (kind == CitizenKind.King)
            {
                stats.Marker = Make.Object("Marker", root.transform);
                stats.Marker.AddComponent<Location>();
                stats.Marker.AddComponent<FollowTarget>().target = root.transform;
                stats.Marker.SetActive(false);
            }

            root.AddComponent<NavMeshAgent>();
            CapsuleCollider body = root.AddComponent<CapsuleCollider>();
            body.center = new Vector3(0, 1, 0);
            Rigidbody rb = root.AddComponent<Rigidbody>();
            rb.isKinematic = true;
            rb.useGravity = false;
            root.AddComponent<Image>().sprite = new Sprite { name = kind + "_Portrait" };

            stats.myanimator = root.AddComponent<Animator>();
            stats.myanimator.clips.AddRange(new[]
            {
                ranged
                    ? Clip("Attack", 1f, Event(0.5f, "ArrowShot"), Event(1f, "EndAttack"))
                    : Clip("Attack", 1f, Event(0.5f, "AttackResult"), Event(1f, "EndAttack")),
                Clip("Skill", 1.2f, Event(0.6f, "SkillParticle"), Event(1.2f, "EndSkill")),
                Clip("Hit", 0.5f, Event(0f, "AgentStopedByAnimation"), Event(0.5f, "AgentResumeByAnimation")),
                Clip("Fighting", 0.5f, Event(0.25f, "DrawWeapon")),
                Clip("Die", 2f)
            });

            stats.workBehavoiur = Tree(root, WorkTree(stats));
            stats.spareBehavoiur = Tree(root, SpareTree(stats));
            stats.combatBehavoiur = Tree(root, CombatTree(stats));

            if (ranged)
            {
                PoolingSystem quiver = root.AddComponent<PoolingSystem>();
                quiver.poolingItems = new[]
                {
                    new PoolingSystem.PoolingItem { itemName = "Arrow", prefab = Projectile("Arrow", 0.058f, true), amount = 3 },
                    new PoolingSystem.PoolingItem { itemName = "Fireball", prefab = Projectile("Fireball", 0.03f, false), amount = 3 }
                };
            }
            return root;
        }

        /// <summary>
        /// Shot by ArrowShot and pushed by an impulse: an arrow arcs (its mass makes the arc land about
        /// 9 units off, a ranged citizen's reach), a fireball flies straight. It is tall enough to
        /// meet a citizen anywhere on the arc.
        /// </summary>
        static GameObject Projectile(string name, float mass, bool arcs)
        {
            GameObject go = new GameObject(name);
            go.layer = IgnoreRaycast;
            go.AddComponent<Arrow>();
            BoxCollider box = Make.Box(go, new Vector3(0.4f, arcs ? 1.6f : 0.8f, 1f), Vector3.zero);
            box.isTrigger = true;
            Rigidbody rb = go.AddComponent<Rigidbody>();
            rb.mass = mass;
            rb.useGravity = arcs;
            go.AddComponent<PooledProjectile>();
            return go;
        }

        static BehaviorTree Tree(GameObject root, Task rootTask)
        {
            BehaviorTree tree = root.AddComponent<BehaviorTree>();
            tree.rootTask = rootTask;
            tree.enabled = false;
            return tree;
        }

        /// <summary>A working citizen leaves when its shift is over; an idle one goes back to work when its spare time is over.</summary>
        static Task WorkTree(CitizenStats c)
        {
            return Node<Selector>(
                Node<Sequence>(new CheckCitizenWorking { behave_citizen = c }, new WorkTimeShift { behave_citizen = c }),
                new SpareTimeShift { behave_citizen = c });
        }

        /// <summary>
        /// While the spare-time window is open: pick a spot and walk there; once near it, take a free
        /// place beside it and, standing there, play spare animations, then move on (as the combat
        /// tree pairs ReachedCombatTarget with Fight).
        /// </summary>
        static Task SpareTree(CitizenStats c)
        {
            return Node<Parallel>(
                new SpareTimeWindow { behave_citizen = c },
                Node<Selector>(
                    Node<Parallel>(new MoveSpareTime { behave_citizen = c }, new MoveToSpareDestination { behave_citizen = c }),
                    Node<Parallel>(new ReachedSpareDestination { behave_citizen = c }, new StayInSpareDestination { behave_citizen = c })));
        }

        /// <summary>At the target: attack when ready; otherwise, while the chase is on, chase it (or get a target).</summary>
        static Task CombatTree(CitizenStats c)
        {
            return Node<Selector>(
                Node<Parallel>(new ReachedCombatTarget { behave_citizen = c }, new Fight { behave_citizen = c }),
                Node<Parallel>(new CheckCombatTarget { behave_citizen = c }, new ChaseCombatTarget { behave_citizen = c }));
        }

        static T Node<T>(params Task[] children) where T : Composite, new()
        {
            T node = new T();
            node.children.AddRange(children);
            return node;
        }

        static AnimationClip Clip(string parameter, float length, params AnimationEvent[] events)
        {
            AnimationClip clip = new AnimationClip { name = parameter, parameter = parameter, length = length };
            clip.eventList.AddRange(events);
            return clip;
        }

        static AnimationEvent Event(float time, string functionName)
        {
            return new AnimationEvent { time = time, functionName = functionName };
        }

        /// <summary>Children: 0 the saddle the rider sits on, 1 a point ahead the rider faces, 2 where the rider gets off, last the gear hidden while ridden.</summary>
        static GameObject Mount(Mounts kind)
        {
            GameObject root = new GameObject(kind.ToString());
            root.tag = "Mount";
            Make.Object("Saddle", root.transform, new Vector3(0, 1.5f, 0));
            Make.Object("Ahead", root.transform, new Vector3(0, 1.5f, 2));
            Make.Object("Dismount", root.transform, new Vector3(-1.5f, 0, 0));
            Make.Object("Idle", root.transform);
            MountStats stats = root.AddComponent<MountStats>();
            stats.Name = kind.ToString();
            stats.MountType = kind;
            root.AddComponent<Animator>();
            root.AddComponent<NavMeshAgent>().speed = 7f;
            Make.Box(root, new Vector3(1, 2, 2.5f), new Vector3(0, 1, 0));
            return root;
        }

        /// <summary>The skill's component and its icon; KingsCommand's area of effect is a trigger the skill switches on.</summary>
        static GameObject Skill(string name)
        {
            GameObject root = new GameObject(name);
            root.layer = IgnoreRaycast;
            SkillStats skill = (SkillStats)root.AddComponent(typeof(SkillStats).Assembly.GetType(name));
            GameObject icon = new GameObject("Icon", typeof(RectTransform));
            icon.transform.SetParent(root.transform, false);
            skill.Icon = icon.AddComponent<Image>();
            skill.Icon.sprite = new Sprite { name = name + "_Icon" };
            if (skill is KingsCommand)
            {
                SphereCollider area = root.AddComponent<SphereCollider>();
                area.isTrigger = true;
                area.radius = 10f;
                area.enabled = false;
            }
            return root;
        }
    }

    /// <summary>A pooled projectile starts at rest each time the pool hands it out, so only the shot's impulse moves it.</summary>
    public class PooledProjectile : MonoBehaviour
    {
        void OnEnable()
        {
            GetComponent<Rigidbody>().velocity = Vector3.zero;
        }
    }
}
